/*
 * Turns CSV text into three lookup tables keyed by the integer in column 0: store pool rows, theme
 * rows and YangHua rows. Each class has a static ReturnDictionary that builds a CSVReader over the
 * whole text, skips the first three rows and fills one object per remaining row by column
 * position, so the column order in the sheet must match the order of the reads. Properties have
 * private setters, so values are fixed once a row is parsed. Bad numeric cells become 0 rather
 * than failing, and a row whose ID is already in the table is logged and dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitFramework;

/// <summary>
/// One row of the store pool sheet, read from columns 0 through 19 in the same order as its
/// properties are declared.
/// </summary>
public class StorePoolConfig
{

    #region property 

    /// <summary>
    /// Key used in the dictionary built by ReturnDictionary; it is 0 when the cell does not parse.
    /// </summary>
    public int ID { get; private set; }

    // 主题
    public int ThemeName { get; private set; }
    /// <summary>
    ///标题
    /// </summary>
    public string TheTitle { get; private set; }
    /// <summary>
    /// 解锁条件_关卡
    /// </summary>
    public int UnlockLevel { get; private set; }
    /// <summary>
    /// 牌品质
    /// </summary>
    public string Quality { get; private set; }
    /// <summary>
    /// 简短的描述: 配置了多行文本的ID
    /// </summary>
    public int Description { get; private set; }
    /// <summary>
    /// 权重列表（以;分隔）
    /// </summary>
    public List<int> Weight { get; private set; }
    /// <summary>
    /// 权重增加列表（以;分隔）
    /// </summary>
    public List<int> WeightAdd { get; private set; }
    /// <summary>
    /// 关卡阈_下
    /// </summary>
    public int LowThresholdLevel { get; private set; }
    /// <summary>
    /// 关卡阈_上
    /// </summary>
    public int TopThresholdLevel { get; private set; }
    /// <summary>
    /// 关卡上限牌阈权重
    /// </summary>
    public int TopThresholdTriggerTimes { get; private set; }
    /// <summary>
    /// 隐藏牌触发次数差值
    /// </summary>
    public int SecretCardTriggerTimes { get; private set; }
    /// <summary>
    /// 需要解锁的语录ID列表
    /// </summary> 
    public List<int> SayingLocked { get; private set; }
    /// <summary>
    /// 解锁的语录ID列表
    /// </summary>
    public List<int> SayingUnLock { get; private set; }
    /// <summary>
    /// 牌皮肤
    /// </summary>
    public string ThemeCover { get; private set; }

    // 刷新基础金额
    public int ChanceBasePrice { get; private set; }
    /// <summary>
    /// 刷新次数
    /// </summary>
    public int ChanceBuyTimes { get; private set; }
    /// <summary>
    /// 刷新卡牌数量
    /// </summary>
    public int ChangeBaseNum { get; private set; }
    /// <summary>
    /// 刷新卡牌最大数量浮动
    /// </summary>
    public int ChanceAddNum { get; private set; }

    /// <summary>
    /// 每次刷新价格增加值
    /// </summary>
    public int ChanceBasePriceAdd { get; private set; }


    /// <summary>
    /// Builds the whole table in one pass and returns it, with one entry per distinct ID; callers
    /// get an empty dictionary when no data rows exist.
    /// </summary>
    public static Dictionary<int, StorePoolConfig> ReturnDictionary(string csv)
    {
        Dictionary<int, StorePoolConfig> dic = new Dictionary<int, StorePoolConfig>();
        CSVReader cvsReader = new CSVReader(csv);
        // Row indices 0 to 2 are skipped, so data starts at the fourth row; a sheet with three or
        // fewer rows gives an empty dictionary.
        for (int i = 3; i < cvsReader.Row; i++)
        {
            StorePoolConfig temp = new StorePoolConfig();
            int _ID;
            // The TryParse result is ignored and TryParse leaves 0 on failure, so a blank or
            // non-numeric cell reads as 0 here and in every other number column.
            int.TryParse(cvsReader.GetData(0, i), out _ID);
            temp.ID = _ID;


            int _ThemeName;
            int.TryParse(cvsReader.GetData(1, i), out _ThemeName);
            temp.ThemeName = _ThemeName;


            // Text columns are stored exactly as CSVReader returns them, with no trimming or
            // parsing.
            temp.TheTitle = (cvsReader.GetData(2, i));

            
            int _UnlockLevel;
            int.TryParse(cvsReader.GetData(3, i), out _UnlockLevel);
            temp.UnlockLevel = _UnlockLevel;


            temp.Quality = (cvsReader.GetData(4, i));


            int _Description;
            int.TryParse(cvsReader.GetData(5, i), out _Description);
            temp.Description = _Description;


            // The list is created before the emptiness check so it is never null; an empty cell
            // leaves it empty.
            temp.Weight = new List<int>();

            if (!String.IsNullOrEmpty(cvsReader.GetData(6, i)))
            {
                // Each ';' piece becomes one entry: "10;20;30" gives [10, 20, 30], and "10;;30"
                // gives [10, 0, 30] because the empty piece fails to parse and keeps 0.
                string[] temps = cvsReader.GetData(6, i).Split(';');
                foreach (string item in temps)
                {
                    var value = 0;
                    int.TryParse(item, out value);
                    temp.Weight.Add(value);

                }
            }
            // Same ';' split and 0-on-failure rule as Weight; nothing here ties its length to
            // Weight's length.
            temp.WeightAdd = new List<int>();

            if (!String.IsNullOrEmpty(cvsReader.GetData(7, i)))
            {
                string[] temps = cvsReader.GetData(7, i).Split(';');
                foreach (string item in temps)
                {
                    var value = 0;
                    int.TryParse(item, out value);
                    temp.WeightAdd.Add(value);

                }
            }
            int _LowThresholdLevel;
            int.TryParse(cvsReader.GetData(8, i), out _LowThresholdLevel);
            temp.LowThresholdLevel = _LowThresholdLevel;


            int _TopThresholdLevel;
            int.TryParse(cvsReader.GetData(9, i), out _TopThresholdLevel);
            temp.TopThresholdLevel = _TopThresholdLevel;


            int _TopThresholdTriggerTimes;
            int.TryParse(cvsReader.GetData(10, i), out _TopThresholdTriggerTimes);
            temp.TopThresholdTriggerTimes = _TopThresholdTriggerTimes;


            int _SecretCardTriggerTimes;
            int.TryParse(cvsReader.GetData(11, i), out _SecretCardTriggerTimes);
            temp.SecretCardTriggerTimes = _SecretCardTriggerTimes;


            // Same ';' split as Weight, applied to column 12 and, below, column 13.
            temp.SayingLocked = new List<int>();

            if (!String.IsNullOrEmpty(cvsReader.GetData(12, i)))
            {
                string[] temps = cvsReader.GetData(12, i).Split(';');
                foreach (string item in temps)
                {
                    var value = 0;
                    int.TryParse(item, out value);
                    temp.SayingLocked.Add(value);

                }
            }
            temp.SayingUnLock = new List<int>();

            if (!String.IsNullOrEmpty(cvsReader.GetData(13, i)))
            {
                string[] temps = cvsReader.GetData(13, i).Split(';');
                foreach (string item in temps)
                {
                    var value = 0;
                    int.TryParse(item, out value);
                    temp.SayingUnLock.Add(value);

                }
            }
            temp.ThemeCover = (cvsReader.GetData(14, i));

            // Columns 15 to 19 hold the refresh price and count settings, read with the same
            // 0-on-failure rule.
            int _ChanceBasePrice;
            int.TryParse(cvsReader.GetData(15, i), out _ChanceBasePrice);
            temp.ChanceBasePrice = _ChanceBasePrice;
            int _ChanceBuyTimes;
            int.TryParse(cvsReader.GetData(16, i), out _ChanceBuyTimes);
            temp.ChanceBuyTimes = _ChanceBuyTimes;
            int _ChangeBaseNum;
            int.TryParse(cvsReader.GetData(17, i), out _ChangeBaseNum);
            temp.ChangeBaseNum = _ChangeBaseNum;
            int _ChanceAddNum;
            int.TryParse(cvsReader.GetData(18, i), out _ChanceAddNum);
            temp.ChanceAddNum = _ChanceAddNum;
            int _ChanceBasePriceAdd;
            int.TryParse(cvsReader.GetData(19, i), out _ChanceBasePriceAdd);
            temp.ChanceBasePriceAdd = _ChanceBasePriceAdd;


            // Dictionary.Add throws on a duplicate key; catching it keeps the first row with that
            // ID, logs the row index and lets later rows still load. Rows whose ID cell fails to
            // parse all share key 0 and so collide.
            try
            {
                dic.Add(temp.ID, temp);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("{0} 表: StorePoolConfig 行: {1}列: ID", e.Message, i), LogColor.red);
            }
        }
        return dic;
    }


    /// <summary>
    /// Drops the first and last character (the brackets), splits the rest on commas and parses the
    /// first three pieces as x, y and z; fewer than three pieces or a non-number throws, and
    /// float.Parse here uses the current culture.
    /// </summary>
    static private UnityEngine.Vector3 ParseVector3(string str) //解析一个用()分割的字符串。
    {
        str = str.Substring(1, str.Length - 2);//截掉字符串左右的两个括号
        str.Replace(" ", "");//替换空格为空，因为有一些字符串英文括号的左右有空格。

        string[] sArray = str.Split(',');//分割字符串。

        float x = float.Parse(sArray[0]);
        float y = float.Parse(sArray[1]);
        float z = float.Parse(sArray[2]);

        return new UnityEngine.Vector3(x, y, z);

    }

    #endregion
}


/// <summary>
/// 卡池种类表
/// </summary>
public class ThemeConfig
{

    #region property 
    public int ID { get; private set; }
    public int ThemeName { get; private set; }
    public float ThemeParam { get; private set; }
    public int ThemeDesc { get; private set; }

    /// <summary>
    /// Same row loop as StorePoolConfig over columns 0 to 3: ID, ThemeName, ThemeParam as a float
    /// and ThemeDesc.
    /// </summary>
    public static Dictionary<int, ThemeConfig> ReturnDictionary(string csv)
    {
        Dictionary<int, ThemeConfig> dic = new Dictionary<int, ThemeConfig>();
        CSVReader cvsReader = new CSVReader(csv);
        for (int i = 3; i < cvsReader.Row; i++)
        {
            ThemeConfig temp = new ThemeConfig();
            int _ID;
            int.TryParse(cvsReader.GetData(0, i), out _ID);
            temp.ID = _ID;

            int _ThemeName;
            int.TryParse(cvsReader.GetData(1, i), out _ThemeName);
            temp.ThemeName = _ThemeName;
            float _ThemeParam;
            // Read with the invariant culture, so a cell like "1.5" is 1.5 whatever the device's
            // decimal separator.
            float.TryParse(cvsReader.GetData(2, i), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _ThemeParam);
            temp.ThemeParam = _ThemeParam;
            int _ThemeDesc;
            int.TryParse(cvsReader.GetData(3, i), out _ThemeDesc);
            temp.ThemeDesc = _ThemeDesc;

            // A duplicate ID keeps the first row and logs the row index, as in StorePoolConfig.
            try
            {
                dic.Add(temp.ID, temp);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("{0} 表: ThemeConfig 行: {1}列: ID", e.Message, i), LogColor.red);
            }
        }
        return dic;
    }


    /// <summary>
    /// Same bracket-stripping parse as StorePoolConfig.ParseVector3.
    /// </summary>
    static private UnityEngine.Vector3 ParseVector3(string str) //解析一个用()分割的字符串。
    {
        str = str.Substring(1, str.Length - 2);//截掉字符串左右的两个括号
        str.Replace(" ", "");//替换空格为空，因为有一些字符串英文括号的左右有空格。

        string[] sArray = str.Split(',');//分割字符串。

        float x = float.Parse(sArray[0]);
        float y = float.Parse(sArray[1]);
        float z = float.Parse(sArray[2]);

        return new UnityEngine.Vector3(x, y, z);

    }

    #endregion
}

/// <summary>
/// 秘法分类表
/// </summary>
public class YangHuaConfig
{

    #region property 
    public int ID { get; private set; }
    public int SkillID { get; private set; }
    public int CardName { get; private set; }
    public string FWImg { get; private set; }
    public string BGImg { get; private set; }
    public string ProfileImg { get; private set; }
    public int ThemeID { get; private set; }
    public int GotBuff { get; private set; }
    public float SpParam { get; private set; }
    public List<int> StoreThemeId { get; private set; }
    public int Grade { get; private set; }
    public List<string> Sp { get; private set; }
    public int Desc { get; private set; }    

    /// <summary>
    /// Reads columns 0 to 12 of each row after the first three, using the same 0-on-failure rule
    /// for numbers as the other tables.
    /// </summary>
    public static Dictionary<int, YangHuaConfig> ReturnDictionary(string csv)
    {
        Dictionary<int, YangHuaConfig> dic = new Dictionary<int, YangHuaConfig>();
        CSVReader cvsReader = new CSVReader(csv);
        for (int i = 3; i < cvsReader.Row; i++)
        {
            YangHuaConfig temp = new YangHuaConfig();
            int _ID;
            int.TryParse(cvsReader.GetData(0, i), out _ID);
            temp.ID = _ID;

            int _SkillID;
            int.TryParse(cvsReader.GetData(1, i), out _SkillID);
            temp.SkillID = _SkillID;

            int _CardName;
            int.TryParse(cvsReader.GetData(2, i), out _CardName);
            temp.CardName = _CardName;

            temp.FWImg = (cvsReader.GetData(3, i));

            temp.BGImg = (cvsReader.GetData(4, i));

            temp.ProfileImg = (cvsReader.GetData(5, i));

            int _ThemeID;
            int.TryParse(cvsReader.GetData(6, i), out _ThemeID);
            temp.ThemeID = _ThemeID;
            int _GotBuff;
            int.TryParse(cvsReader.GetData(7, i), out _GotBuff);
            temp.GotBuff = _GotBuff;
            float _SpParam;
            // Invariant culture, as for ThemeParam, so '.' is always the decimal separator.
            float.TryParse(cvsReader.GetData(8, i), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _SpParam);
            temp.SpParam = _SpParam;
            temp.StoreThemeId = new List<int>();

            // StoreThemeId uses the same ';' split as Weight, with unparsable pieces stored as 0.
            if (!String.IsNullOrEmpty(cvsReader.GetData(9, i)))
            {
                string[] temps = cvsReader.GetData(9, i).Split(';');
                foreach (string item in temps)
                {
                    var value = 0;
                    int.TryParse(item, out value);
                    temp.StoreThemeId.Add(value);

                }
            }

            int _Grade;
            int.TryParse(cvsReader.GetData(10, i), out _Grade);
            temp.Grade = _Grade;
            temp.Sp = new List<string>();
            
            // Sp keeps the raw ';' pieces as strings, empty ones included, so "a;;b" gives three
            // entries.
            if (!String.IsNullOrEmpty(cvsReader.GetData(11, i)))
            {
                string[] temps = cvsReader.GetData(11, i).Split(';');
                foreach (string item in temps)
                {                        
                    temp.Sp.Add(item);

                }
            }                
            int _Desc;
            int.TryParse(cvsReader.GetData(12, i), out _Desc);
            temp.Desc = _Desc;

            // A duplicate ID keeps the first row and logs the row index.
            try
            {
                dic.Add(temp.ID, temp);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("{0} 表: YangHuaConfig 行: {1}列: ID", e.Message, i), LogColor.red);
            }
        }
        return dic;
    }


    /// <summary>
    /// Same bracket-stripping parse as the other ParseVector3 methods.
    /// </summary>
    static private UnityEngine.Vector3 ParseVector3(string str) //解析一个用()分割的字符串。
    {
        str = str.Substring(1, str.Length - 2);//截掉字符串左右的两个括号
        str.Replace(" ", "");//替换空格为空，因为有一些字符串英文括号的左右有空格。

        string[] sArray = str.Split(',');//分割字符串。

        float x = float.Parse(sArray[0]);
        float y = float.Parse(sArray[1]);
        float z = float.Parse(sArray[2]);

        return new UnityEngine.Vector3(x, y, z);

    }

    #endregion
}
