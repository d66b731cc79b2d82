/*
 * Turns the CSV text of a skill table into a dictionary of SkillBaseConfig objects keyed by ID.
 * Each row from index 3 onward gives four integer columns (ID, Name, Des, Attack) and two text
 * columns (Icon, UIAni). An integer cell that fails to parse becomes 0, and text cells are kept as
 * read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillBaseConfig
{
    public int ID { get; private set; }
    public int Name { get; private set; }
    public int Des { get; private set; }
    public string Icon { get; private set; }
    public int Attack { get; private set; }
    public string UIAni { get; private set; }

    public static Dictionary<int, SkillBaseConfig> ReturnDictionary(string csv)
    {
        Dictionary<int, SkillBaseConfig> Configs = new Dictionary<int, SkillBaseConfig>();
        CSVReader reader = new CSVReader(csv);
        for (int i = 3; i < reader.Row; i++)
        {
            SkillBaseConfig Cfg = new SkillBaseConfig();
            
            int ret_ID;
            Int32.TryParse(reader.GetData(0, i), out ret_ID);
            Cfg.ID = ret_ID;
			
            int ret_Name;
            // Name and Des are parsed as integers, not text, so a non-numeric cell gives 0.
            Int32.TryParse(reader.GetData(1, i), out ret_Name);
            Cfg.Name = ret_Name;
			
            int ret_Des;
            Int32.TryParse(reader.GetData(2, i), out ret_Des);
            Cfg.Des = ret_Des;
			
            // Icon is stored as the raw cell string, with no parsing.
            Cfg.Icon = reader.GetData(3, i);
			
            int ret_Attack;
            Int32.TryParse(reader.GetData(4, i), out ret_Attack);
            Cfg.Attack = ret_Attack;
			
            Cfg.UIAni = reader.GetData(5, i);
            
            // A repeated ID throws on Add. The error is logged with the row index, the first entry
            // is kept and the loop goes on with the next row.
            try
            {
                Configs.Add(Cfg.ID,Cfg);
            }
            catch (Exception e)
            {
                Log.Error($"{e.Message} 表: SkillBaseConfig 行: {i}列: ID", LogColor.red);
            }
        }
        return Configs;
    }

    private static Vector3 ParseVector3(string str)
    {
        // Drops the first and last characters, then parses the first three comma-separated pieces
        // as x, y and z: "(1,2,3)" gives (1, 2, 3).
        str = str.Substring(1, str.Length - 2);
        str.Replace(" ", "");
        string[] temp = str.Split(',');
        float x = float.Parse(temp[0]);
        float y = float.Parse(temp[1]);
        float z = float.Parse(temp[2]);
        return new Vector3(x, y, z);
    }
}
