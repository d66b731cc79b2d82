/*
 * Turns the CSV text of an enemy table into a dictionary of EnemyConfig objects keyed by ID.
 * ReturnDictionary reads the text through a CSVReader and walks the data rows. For each row it
 * parses ten columns, in fixed order, into a new object and adds that object under its ID. Number
 * cells that fail to parse become 0. List cells hold integers separated by ';', and the AIRandom
 * cell holds ';'-separated "key|value" pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyConfig
{
    public int ID { get; private set; }
    public List<int> YangHuaList { get; private set; }
    public List<int> LevelList { get; private set; }
    public float ActteckPram { get; private set; }
    public Dictionary<int, int> AIRandom { get; private set; }
    public int PlayerHP { get; private set; }
    public int EnemyHP { get; private set; }
    public int BaseBetCoin { get; private set; }
    public List<int> SpecifyThemeID { get; private set; }
    public int CardsNum { get; private set; }

    public static Dictionary<int, EnemyConfig> ReturnDictionary(string csv)
    {
        Dictionary<int, EnemyConfig> Configs = new Dictionary<int, EnemyConfig>();
        CSVReader reader = new CSVReader(csv);
        // Rows 0 to 2 are skipped and data starts at row index 3, so a table with three or fewer
        // rows gives an empty dictionary.
        for (int i = 3; i < reader.Row; i++)
        {
            EnemyConfig Cfg = new EnemyConfig();
            
            int ret_ID;
            // A failed parse leaves ret_ID at 0, so a row with an empty or non-numeric ID cell is
            // stored under key 0.
            Int32.TryParse(reader.GetData(0, i), out ret_ID);
            Cfg.ID = ret_ID;
			Cfg.YangHuaList = new List<int>();
			// An empty cell leaves the list empty. Otherwise each ';' piece adds one entry, and a
			// piece that does not parse adds 0: "4;7" gives [4, 7] and "4;;7" gives [4, 0, 7].
			if(!string.IsNullOrEmpty(reader.GetData(1, i)))
			{
				var xlsDataArr11 = reader.GetData(1, i).Split(';');
				foreach(var arr11 in xlsDataArr11)
				{       
					int tmpArr11;
					Int32.TryParse(arr11, out tmpArr11);
					Cfg.YangHuaList.Add(tmpArr11);
				}
			}
			Cfg.LevelList = new List<int>();
			if(!string.IsNullOrEmpty(reader.GetData(2, i)))
			{
				var xlsDataArr21 = reader.GetData(2, i).Split(';');
				foreach(var arr21 in xlsDataArr21)
				{       
					int tmpArr21;
					Int32.TryParse(arr21, out tmpArr21);
					Cfg.LevelList.Add(tmpArr21);
				}
			}
			
            float ret_ActteckPram;
            // The invariant culture means "1.5" reads as 1.5 whatever the device locale is. A
            // failed parse leaves 0.
            float.TryParse(reader.GetData(3, i), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ret_ActteckPram);
            Cfg.ActteckPram = ret_ActteckPram;
			Cfg.AIRandom = new Dictionary<int, int>();
			if(!string.IsNullOrEmpty(reader.GetData(4, i)))
			{
				var xlsDataArr41 = reader.GetData(4, i).Split(';');
				foreach(var arr41 in xlsDataArr41)
				{       
					// Each piece has the form "key|value": "1|30;2|70" gives {1: 30, 2: 70}. A piece
					// without '|', such as the empty one after a trailing ';', is skipped.
					var xlsKey = arr41.Split('|');
					if (xlsKey.Length < 2)
						continue;
					int tmpKey;
					Int32.TryParse(xlsKey[0], out tmpKey);
					int tmpValue;
					Int32.TryParse(xlsKey[1], out tmpValue);
					// This Add is outside the try below, so a key repeated within one cell throws
					// out of ReturnDictionary and ends the whole load.
					Cfg.AIRandom.Add(tmpKey, tmpValue);
				}
			}
			
            int ret_PlayerHP;
            Int32.TryParse(reader.GetData(5, i), out ret_PlayerHP);
            Cfg.PlayerHP = ret_PlayerHP;
			
            int ret_EnemyHP;
            Int32.TryParse(reader.GetData(6, i), out ret_EnemyHP);
            Cfg.EnemyHP = ret_EnemyHP;
			
            int ret_BaseBetCoin;
            Int32.TryParse(reader.GetData(7, i), out ret_BaseBetCoin);
            Cfg.BaseBetCoin = ret_BaseBetCoin;
			Cfg.SpecifyThemeID = new List<int>();
			if(!string.IsNullOrEmpty(reader.GetData(8, i)))
			{
				var xlsDataArr81 = reader.GetData(8, i).Split(';');
				foreach(var arr81 in xlsDataArr81)
				{       
					int tmpArr81;
					Int32.TryParse(arr81, out tmpArr81);
					Cfg.SpecifyThemeID.Add(tmpArr81);
				}
			}
			
            int ret_CardsNum;
            Int32.TryParse(reader.GetData(9, i), out ret_CardsNum);
            Cfg.CardsNum = ret_CardsNum;
            
            // A row whose ID is already present throws here. The error is logged with the row
            // index, and the earlier row's object stays in the dictionary.
            try
            {
                Configs.Add(Cfg.ID,Cfg);
            }
            catch (Exception e)
            {
                Log.Error($"{e.Message} 表: EnemyConfig 行: {i}列: ID", LogColor.red);
            }
        }
        return Configs;
    }

    private static Vector3 ParseVector3(string str)
    {
        // Drops the first and last characters, splits the rest on ',' and reads the first three
        // pieces with float.Parse, so "(1,2,3)" gives (1, 2, 3). Fewer than three pieces or a
        // non-number throws.
        str = str.Substring(1, str.Length - 2);
        str.Replace(" ", "");
        string[] temp = str.Split(',');
        float x = float.Parse(temp[0]);
        float y = float.Parse(temp[1]);
        float z = float.Parse(temp[2]);
        return new Vector3(x, y, z);
    }
}
