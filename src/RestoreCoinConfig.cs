/*
 * Turns the CSV text of a coin-restore table into a dictionary of RestoreCoinConfig objects keyed
 * by ID. Each data row has four integer columns, read in order: ID, Speed, Condition and Price. A
 * cell that does not parse as an integer becomes 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RestoreCoinConfig
{
    public int ID { get; private set; }
    public int Speed { get; private set; }
    public int Condition { get; private set; }
    public int Price { get; private set; }

    public static Dictionary<int, RestoreCoinConfig> ReturnDictionary(string csv)
    {
        Dictionary<int, RestoreCoinConfig> Configs = new Dictionary<int, RestoreCoinConfig>();
        CSVReader reader = new CSVReader(csv);
        // Rows 0 to 2 are skipped, so the first data row is index 3, and that index is the row
        // number shown in error logs.
        for (int i = 3; i < reader.Row; i++)
        {
            RestoreCoinConfig Cfg = new RestoreCoinConfig();
            
            int ret_ID;
            // An empty or non-numeric ID cell gives ID 0, so several such rows collide on key 0.
            Int32.TryParse(reader.GetData(0, i), out ret_ID);
            Cfg.ID = ret_ID;
			
            int ret_Speed;
            Int32.TryParse(reader.GetData(1, i), out ret_Speed);
            Cfg.Speed = ret_Speed;
			
            int ret_Condition;
            Int32.TryParse(reader.GetData(2, i), out ret_Condition);
            Cfg.Condition = ret_Condition;
			
            int ret_Price;
            Int32.TryParse(reader.GetData(3, i), out ret_Price);
            Cfg.Price = ret_Price;
            
            // Adding an existing ID throws here. The exception is caught and logged with the row
            // index, and the first entry is kept.
            try
            {
                Configs.Add(Cfg.ID,Cfg);
            }
            catch (Exception e)
            {
                Log.Error($"{e.Message} 表: RestoreCoinConfig 行: {i}列: ID", LogColor.red);
            }
        }
        return Configs;
    }

    private static Vector3 ParseVector3(string str)
    {
        // Splits the inner text on ',' after dropping the outer characters, so "(0,1,2)" gives (0,
        // 1, 2). A malformed piece throws.
        str = str.Substring(1, str.Length - 2);
        str.Replace(" ", "");
        string[] temp = str.Split(',');
        float x = float.Parse(temp[0]);
        float y = float.Parse(temp[1]);
        float z = float.Parse(temp[2]);
        return new Vector3(x, y, z);
    }
}
