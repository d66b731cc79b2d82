/*
 * Turns the CSV text of a text table into a dictionary of LanguageConfig objects keyed by ID. Data
 * starts at row index 3, and each row gives an integer ID plus one text column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageConfig
{
    public int ID { get; private set; }
    public string CN { get; private set; }

    public static Dictionary<int, LanguageConfig> ReturnDictionary(string csv)
    {
        Dictionary<int, LanguageConfig> Configs = new Dictionary<int, LanguageConfig>();
        CSVReader reader = new CSVReader(csv);
        for (int i = 3; i < reader.Row; i++)
        {
            LanguageConfig Cfg = new LanguageConfig();
            
            int ret_ID;
            Int32.TryParse(reader.GetData(0, i), out ret_ID);
            Cfg.ID = ret_ID;
			
            // The text cell is stored as read, with no trimming or conversion.
            Cfg.CN = reader.GetData(1, i);
            
            // A duplicate ID is logged with its row index, and the earlier entry is kept.
            try
            {
                Configs.Add(Cfg.ID,Cfg);
            }
            catch (Exception e)
            {
                Log.Error($"{e.Message} 表: LanguageConfig 行: {i}列: ID", LogColor.red);
            }
        }
        return Configs;
    }

    private static Vector3 ParseVector3(string str)
    {
        str = str.Substring(1, str.Length - 2);
        str.Replace(" ", "");
        string[] temp = str.Split(',');
        float x = float.Parse(temp[0]);
        float y = float.Parse(temp[1]);
        float z = float.Parse(temp[2]);
        return new Vector3(x, y, z);
    }
}
