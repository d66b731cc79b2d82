/*
 * Static helpers for on-screen text. They look up localized strings and config rows, shorten large
 * numbers with unit suffixes, and spell integers as Chinese numerals. FormatNumber is the public
 * entry for shortening and always goes through FormatNumberEn, which takes one of three paths:
 * plain output below 1000, slicing of the integer digit string, or division and rounding when the
 * number prints in exponent form. An exception inside either formatter is logged, and the
 * unformatted number string is returned. Serialization surrogates at the end let a formatter write
 * and read Unity's Vector3 and Keyframe by named fields.
 */
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System;
using UnityEngine;
using LitFramework;

public static class Formula
{
    /// <summary>
    /// Returns the CN text of the LanguageConfig with this ID, or an empty string when the ID is
    /// not in Configs.LanguageConfigDict.
    /// </summary>
    public static string GetLanguage(int aID)
    {
        LanguageConfig vConfig = null;
        Configs.LanguageConfigDict.TryGetValue(aID, out vConfig);

        string vString = "";
        if (vConfig == null)
        {
            return vString;
        }
        else
        {
            vString = vConfig.CN;
            return vString;
        }
    }
    #region 数字格式化
    /// <summary>
    /// Suffix for each power of 1000; index 0 is empty so numbers under 1000 get no suffix, and
    /// index 17 ("AM") is the largest one the formatter uses.
    /// </summary>
    static string[] uniDataEN = { "" , "K", "M", "B", "T", "AA", "AB", "AC", "AD", "AE", "AF", "AG", "AH", "AI", "AJ", "AK", "AL", "AM" };
    /// <summary>
    /// Suffix for each power of 10000, up to 兆 at index 3.
    /// </summary>
    static string[] uniDataCN = { "", "万", "亿", "兆" };

    /// <summary>
    /// 用于Config中静态数据的查找，如果查找失败会输出错误日志并返回默认值
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dic"></param>
    /// <param name="aID"></param>
    /// <returns></returns>
    public static T GetConfig<T>(Dictionary<int, T> dic, int aID)
    {
        // On a missing ID this logs an error and returns default(T), which is null for class
        // types, so callers still have to handle a missing entry.
        T vConfig;
        if (!dic.TryGetValue(aID, out vConfig))
        {
            LDebug.LogError("策划策划策划检查！！！配置" + typeof(T).ToString() + "不存在ID:" + aID, LogColor.red);
        }
        return vConfig;
    }

    /// <summary>
    /// Shortens a number to a leading group plus a uniDataEN suffix, keeping _KeepBit decimal
    /// digits; isKeepBitAll pads or keeps trailing zeros, otherwise they are dropped. It works on
    /// the invariant-culture string, so '.' is always the separator.
    /// </summary>
    private static string FormatNumberEn(double _num, int _KeepBit, bool isKeepBitAll)
    {
        string num = _num.ToString(CultureInfo.InvariantCulture);
        string formNum;

        try { 
        // Below 1000 no suffix is added and the fraction is cut, not rounded, to _KeepBit digits.
        // With 2 digits, 12.345 gives 12.34 and 12.004 gives 12; with isKeepBitAll, 12.5 gives
        // 12.50. Negative numbers always take this path.
        if (_num < 1000)
        {
            int index = num.IndexOf(".");

            string intStr = "";
            string dotStr = "";
            if (index > 0)
            {
                intStr = num.Substring(0, index);
                dotStr = num.Substring(index + 1, num.Length - 1 - index);

                //小数补全默认小数位
                if (isKeepBitAll)
                {
                    if (dotStr.Length < _KeepBit)
                    {
                        for (int i = dotStr.Length; i < _KeepBit; i++)
                        {
                            dotStr += "0";
                        }
                        dotStr = "." + dotStr;
                    }
                    //小数补全默认小数位
                    else
                    {
                        dotStr = dotStr.Substring(0, _KeepBit);
                        dotStr = "." + dotStr;
                    }
                }
                else
                {
                    // Parsing "0." plus the kept digits and printing the value again drops
                    // trailing zeros: "50" becomes 0.5, prints as "0.5", and Substring(1) leaves
                    // ".5". When the fraction has fewer than _KeepBit digits, Substring throws and
                    // the catch returns the raw string, so 12.5 with 2 digits stays 12.5.
                    dotStr = dotStr.Substring(0, _KeepBit);
                    double temp = double.Parse("0." + dotStr, CultureInfo.InvariantCulture);

                    if (temp == 0)
                        dotStr = "";
                    else
                    {
                        dotStr = temp.ToString(CultureInfo.InvariantCulture);
                        dotStr = dotStr.Substring(1, dotStr.Length - 1);
                    }

                }
            }
            else
            {
                intStr = num;
            }

            formNum = intStr + dotStr;
            return formNum;
        }

        // Only the 'E' branch keeps this logarithm; the other branch recomputes cycleNum from the
        // digit count.
        int cycleNum = (int)Math.Floor(Math.Log(_num, 1000));

        // An exponent-form string cannot be sliced by digit position, so this path divides by
        // 1000^cycleNum and formats with "F", which rounds instead of truncating. For example,
        // 2.5E+15 gives cycleNum 5; with 2 digits that yields "2.50", then 2.5AA, or 2.50AA with
        // isKeepBitAll.
        if (num.Contains("E"))
        {

            cycleNum = cycleNum > uniDataEN.Length - 1 ? uniDataEN.Length - 1 : cycleNum;

            string tempNum = (_num / Math.Pow(1000, cycleNum)).ToString("F" + (_KeepBit.ToString()), CultureInfo.InvariantCulture);

            if (_KeepBit > 0)
            {
                int indexOfdot = tempNum.IndexOf(".");
                string intNum = tempNum.Substring(0, indexOfdot);
                string dotNum = tempNum.Substring(indexOfdot + 1, _KeepBit);

                if (!isKeepBitAll)
                {
                    // As below 1E+15, trailing zeros are dropped and leading ones kept: .050 gives .05.
                    dotNum = dotNum.TrimEnd('0');
                }
                else
                {
                    // int.Parse followed by "D" plus _KeepBit puts back the leading zeros that the
                    // parse strips, so "05" stays "05".
                    dotNum = int.Parse(dotNum).ToString("D" + (_KeepBit.ToString()));
                }

                formNum = intNum + (dotNum.Length > 0 ? "." + dotNum : "") + uniDataEN[cycleNum];
                return formNum;
            }
            else
            {
                // With _KeepBit 0, "F0" has no decimal point, and the rounded integer is used
                // whole.
                formNum = tempNum + uniDataEN[cycleNum];
                return formNum;
            }

        }
        else
        {
            // In this path only integer digits are sliced: num.Remove(index) yields the same
            // integer part as intStr, so the shown decimals come from the digits right after the
            // leading group, not from the real fraction.
            int index = num.IndexOf(".");

            string intStr = "";
            string dotStr = "";
            if (index > 0)
            {
                intStr = num.Substring(0, index);
                dotStr = num.Remove(index);
            }
            else
            {
                intStr = num;
                dotStr = num;
            }
            // Digits are grouped in threes. For example, 1,234,567 has 7 digits, so (7-1)/3 = 2
            // picks M; the leading group is "1" and the next two digits are "23", giving 1.23M
            // with 2 digits.
            cycleNum = (intStr.Length - 1) / 3;

            cycleNum = cycleNum > uniDataEN.Length - 1 ? uniDataEN.Length - 1 : cycleNum;

            string tempNumStrInt = intStr.Substring(0, intStr.Length - 3 * cycleNum);

            // If fewer than _KeepBit digits follow the leading group, as with 1234 and 4 digits,
            // Substring throws and the catch returns the plain number.
            string tempNumStrDot = dotStr.Substring(tempNumStrInt.Length, _KeepBit);
            //小数补全默认小数位           
            if (isKeepBitAll && tempNumStrDot.Length < _KeepBit)
            {
                //重截保证不会出现数值无限制扩张的情况。
                string tempStr = dotStr.Substring(tempNumStrInt.Length, _KeepBit);
                //补足长度
                for (int i = tempStr.Length; i < _KeepBit; i++)
                {
                    tempStr += "0";
                }
                tempNumStrDot = tempStr;
            }
            //小数补全默认小数位
            else if (isKeepBitAll)
            {
                tempNumStrDot = dotStr.Substring(tempNumStrInt.Length, _KeepBit);
            }
            else
            {
                // Trailing zeros go the same way as below 1000. For 1,200,000, "20" becomes 0.2
                // and then "2", giving 1.2M; for 1,000,000, "00" parses to 0 and leaves nothing,
                // giving 1M.
                tempNumStrDot = dotStr.Substring(tempNumStrInt.Length, _KeepBit);
                tempNumStrDot = tempNumStrDot.Substring(0, _KeepBit);
                double temp = double.Parse("0." + tempNumStrDot, CultureInfo.InvariantCulture);
                if (temp == 0)
                    tempNumStrDot = "";
                else
                {
                    tempNumStrDot = temp.ToString(CultureInfo.InvariantCulture);
                    // Substring(2) removes the whole "0." prefix; the '.' is added back below only
                    // when digits remain.
                    tempNumStrDot = tempNumStrDot.Substring(2, tempNumStrDot.Length - 2);
                }

            }

            if (!String.IsNullOrEmpty(tempNumStrDot))
            {
                tempNumStrDot = "." + tempNumStrDot;
            }
            formNum = tempNumStrInt + tempNumStrDot + uniDataEN[cycleNum];

        }
        }
        catch (Exception e)
        {
            // Any parse or Substring failure ends here: the exception is logged and the
            // unformatted string is returned.
            Debug.Log(e);
            formNum=num;
        }

        return formNum;
    }
    /// <summary>
    /// Takes the same three paths as FormatNumberEn with base 10000 and the uniDataCN suffixes,
    /// capped at 兆, but it converts with the current culture and takes the logarithm in float. For
    /// example, with 1 digit, 123456 has 6 digits, so (6-1)/4 = 1, the leading group is "12" and
    /// the next digit is "3", giving 12.3万.
    /// </summary>
    private static string FormatNumberCN(double _num, int _KeepBit, bool isKeepBitAll)
    {
        string num = _num.ToString();
        string formNum;

        try
        {


            if (_num < 10000)
            {
                int index = num.IndexOf(".");

                string intStr = "";
                string dotStr = "";
                if (index > 0)
                {
                    intStr = num.Substring(0, index);
                    dotStr = num.Substring(index + 1, num.Length - 1 - index);

                    //小数补全默认小数位
                    if (isKeepBitAll)
                    {
                        if (dotStr.Length < _KeepBit)
                        {
                            for (int i = dotStr.Length; i < _KeepBit; i++)
                            {
                                dotStr += "0";
                            }
                            dotStr = "." + dotStr;
                        }
                        //小数补全默认小数位
                        else
                        {
                            dotStr = dotStr.Substring(0, _KeepBit);
                            dotStr = "." + dotStr;
                        }
                    }
                    else
                    {
                        dotStr = dotStr.Substring(0, _KeepBit);
                        double temp = double.Parse("0." + dotStr);

                        if (temp == 0)
                            dotStr = "";
                        else
                        {
                            dotStr = temp.ToString();
                            dotStr = dotStr.Substring(1, dotStr.Length - 1);
                        }

                    }

                }
                else
                {
                    intStr = num;
                }

                formNum = intStr + dotStr;
                return formNum;
            }

            int cycleNum = Mathf.FloorToInt(Mathf.Log((float)_num, 10000f));

            if (num.Contains("E"))
            {

                cycleNum = cycleNum > uniDataCN.Length - 1 ? uniDataCN.Length - 1 : cycleNum;

                string tempNum = (_num / Mathf.Pow(10000f, cycleNum)).ToString("F" + (_KeepBit.ToString()));

                if (_KeepBit > 0)
                {
                    int indexOfdot = tempNum.IndexOf(".");
                    string intNum = tempNum.Substring(0, indexOfdot);
                    string dotNum = tempNum.Substring(indexOfdot + 1, _KeepBit);

                    if (!isKeepBitAll)
                    {
                        dotNum = int.Parse(dotNum).ToString();
                    }

                    dotNum = int.Parse(dotNum).ToString();

                    formNum = intNum + "." + dotNum + uniDataCN[cycleNum];
                    return formNum;
                }
                else
                {
                    formNum = tempNum + uniDataCN[cycleNum];
                    return formNum;
                }

            }
            else
            {
                int index = num.IndexOf(".");

                string intStr = "";
                string dotStr = "";
                if (index > 0)
                {
                    intStr = num.Substring(0, index);
                    dotStr = num.Remove(index);
                }
                else
                {
                    intStr = num;
                    dotStr = num;
                }

                cycleNum = (intStr.Length - 1) / 4;

                cycleNum = cycleNum > uniDataCN.Length - 1 ? uniDataCN.Length - 1 : cycleNum;

                string tempNumStrInt = intStr.Substring(0, intStr.Length - 4 * cycleNum);
                string tempNumStrDot = dotStr.Substring(tempNumStrInt.Length, _KeepBit);

                //小数补全默认小数位
                if (isKeepBitAll && tempNumStrDot.Length < _KeepBit)
                {
                    //重截保证不会出现数值无限制扩张的情况。
                    string tempStr = dotStr.Substring(tempNumStrInt.Length, _KeepBit);

                    //补足长度
                    for (int i = tempStr.Length; i < _KeepBit; i++)
                    {
                        tempStr += "0";
                    }
                    tempNumStrDot = tempStr;
                }
                //小数补全默认小数位
                else if (isKeepBitAll)
                {
                    tempNumStrDot = dotStr.Substring(tempNumStrInt.Length, _KeepBit);
                }
                else
                {
                    tempNumStrDot = dotStr.Substring(tempNumStrInt.Length, _KeepBit);
                    tempNumStrDot = tempNumStrDot.Substring(0, _KeepBit);
                    double temp = double.Parse("0." + tempNumStrDot);
                    if (temp == 0)
                        tempNumStrDot = "";
                    else
                    {
                        tempNumStrDot = temp.ToString();
                        tempNumStrDot = tempNumStrDot.Substring(2, tempNumStrDot.Length - 2);
                    }
                }

                if (!String.IsNullOrEmpty(tempNumStrDot))
                {
                    tempNumStrDot = "." + tempNumStrDot;
                }
                formNum = tempNumStrInt + tempNumStrDot + uniDataCN[cycleNum];
            }
        }
        catch (Exception e) {
            Debug.Log(e);
            formNum=num;
        }

        return formNum;
    }

    private static string DotDAO(int KeepBit, double _num)
    {
        // Rounds with "F" only when the current-culture string has more than KeepBit decimal
        // digits; otherwise the string is returned unchanged, so with 2 digits 1.2345 gives 1.23
        // and 1.2 stays 1.2 without padding.
        string num = _num.ToString();
        int index = num.IndexOf(".");

        string tempNum = "";
        if (index > 0)
        {

            tempNum = num.Substring(index + 1, num.Length - 1 - index);
        }
        if (tempNum.Length > KeepBit)
        {
            return _num.ToString("F" + (KeepBit.ToString()));
        }

        return num;
    }

    /// <summary>  
    /// 按K、M、B等单位格式化数字，小数位数取CommonData中的LargeNumberKeepBit  
    /// </summary>  
    /// <param name="_num">数字</param>  
    public static string FormatNumber(double _num)
    {
        // Uses the shared LargeNumberKeepBit and never pads trailing zeros.
        return FormatNumberEn(_num, CommonData.Instance.LargeNumberKeepBit, false);
    }

    /// <summary>  
    /// 返回指定小数位的数字，位数和大数一样从0开始算，相当于达到数单位后截取多少位。  
    /// </summary>  
    /// <param name="_num">数字</param>  
    public static string FormatNumber(double _num, int _KeepBit, bool isKeepBitAll)
    {
        // Both overloads use the English suffix table.
        return FormatNumberEn(_num, _KeepBit, isKeepBitAll);
    }


    #endregion

    /// <summary>
    /// 数字转中文
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string NumberToChinese(int input)
    {
        string result = null;

        // An int string longer than 10 characters is a negative 10-digit value, int.MinValue
        // included; it is returned as plain digits, which also keeps Math.Abs below from
        // overflowing.
        if (input.ToString().Length>10)
        {
            return input.ToString();
        }

        int absInput = Math.Abs(input);

        // Splits the digits into groups of four from the right, with the most significant group
        // first and each group's digits in reading order, so 1020304 gives [[1,0,2],[0,3,0,4]].
        // The do-while makes 0 give [[0]].
        Func<int, List<List<int>>> doNumberSplit = (val) =>
        {
            int count = 0;
            int temper;
            int temp = val;
            List<List<int>> list = new List<List<int>>();
            do
            {
                temper = temp % 10;

                temp = temp / 10;

                if (count % 4 == 0)
                {
                    List<int> item = new List<int>();
                    item.Add(temper);
                    if (list.Count == 0)
                    {
                        list.Add(item);
                    }
                    else
                    {
                        list.Insert(0, item);
                    }
                }
                else
                {
                    List<int> item = list[0];
                    item.Insert(0, temper);
                }

                count++;
            } while (temp > 0);



            return list;
        };
        // Spells each group with 个, 十, 百 and 千 by position, then joins the groups with 万 or 亿.
        Func<List<List<int>>, string> doCalculate = (data) =>
        {
            List<StringBuilder> list = new List<StringBuilder>();
            for (int i = 0; i < data.Count; i++)
            {
                List<int> item = data[i];
                StringBuilder temp = new StringBuilder();

                int j = 0;
                while (j < item.Count)
                {
                    // A run of zeros inside a group becomes a single 零.
                    if (item[j] == 0)
                    {
                        int next = j + 1;
                        while (next < item.Count && item[next] == 0)
                        {
                            next++;
                        }
                        temp.Append('零');
                        j = next;

                    }
                    else
                    {
                        // The digit's value indexes NumberToChinese_resource, and its distance
                        // from the group's right end indexes the unit, so the 2 in [1,0,2] takes
                        // 个.
                        temp.Append(NumberToChinese_resource[item[j]]).Append(NumberToChinese_unit[item.Count - 1 - j]);
                        j++;
                    }
                }
                // A trailing 零 is dropped unless it is the whole group, and 个 is never kept;
                // [1,0,2] first spells 一百零二个 and ends as 一百零二.
                if (temp[temp.Length - 1] == '零' && temp.Length > 1)
                {
                    temp.Remove(temp.Length - 1, 1);
                }
                else if (temp[temp.Length - 1] == '个')
                {
                    temp.Remove(temp.Length - 1, 1);
                }

                // Only the leading group turns 一十 into 十, so 15 reads 十五 while 100015 reads
                // 十万零一十五.
                if (i == 0 && temp.Length > 1 && temp[0] == '一' && temp[1] == '十')
                {
                    temp.Remove(0, 1);
                }

                list.Add(temp);
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (list.Count == 1)
                {
                    sb.Append(list[i]);
                }
                else if (i == list.Count - 1)
                {
                    // The last group is left out when it is only 零, so 10000 gives 一万 rather than
                    // 一万零.
                    if (list[i][list[i].Length - 1] != '零')
                    {
                        sb.Append(list[i]);
                    }

                }
                else
                {
                    // A middle group is left out only when it is all zeros (a lone 零).
                    if (list[i].Length > 1 || list[i][0] != '零')
                    {
                        // 千 sits at index 3, so the group just before the last gets 万 and the one
                        // before that gets 亿; 1020304 becomes 一百零二万零三百零四.
                        sb.Append(list[i]).Append(NumberToChinese_unit[NumberToChinese_unit.IndexOf('千') + list.Count - 1 - i]);
                    }
                }
            }
            return sb.ToString();
        };
        List<List<int>> sp = doNumberSplit(absInput);

        result = doCalculate(sp);

        // Negative values get an ASCII '-' prefix, not a Chinese word.
        if (input < 0)
        {
            result = "-" + result;
        }

        return result;
    }
    /// <summary>
    /// The index of each character equals its digit value.
    /// </summary>
    static string NumberToChinese_resource = "零一二三四五六七八九";

    /// <summary>
    /// Indexes 0 to 3 are units within a group; 万 and 亿 follow at 4 and 5.
    /// </summary>
    static string NumberToChinese_unit = "个十百千万亿兆京垓秭穰沟涧正载极";
    /// <summary>
    /// The three-argument Color constructor sets alpha to 1.
    /// </summary>
    public static Color Red = new Color(0.94f, 0.215f, 0.215f);
    public static Color Green = new Color(0.627f, 0.843f, 0.1176f);
}

//修正Vector3 在PlayerPrefs中无法序列化问题
public class Vector3SerializationSurrogate : System.Runtime.Serialization.ISerializationSurrogate
{

    public void GetObjectData(System.Object obj,
                             System.Runtime.Serialization.SerializationInfo info,
                             System.Runtime.Serialization.StreamingContext context)
    {

        Vector3 v3 = (Vector3)obj;
        // The names x, y and z written here are the keys SetObjectData reads back.
        info.AddValue("x", v3.x);
        info.AddValue("y", v3.y);
        info.AddValue("z", v3.z);
    }

    public System.Object SetObjectData(System.Object obj,
                                      System.Runtime.Serialization.SerializationInfo info,
                                      System.Runtime.Serialization.StreamingContext context,
                                      System.Runtime.Serialization.ISurrogateSelector selector)
    {

        // Vector3 is a struct, so writing to v3 changes a copy, not obj; the result reaches the
        // caller only through the return value.
        Vector3 v3 = (Vector3)obj;
        v3.x = (float)info.GetValue("x", typeof(float));
        v3.y = (float)info.GetValue("y", typeof(float));
        v3.z = (float)info.GetValue("z", typeof(float));
        return v3;
    }
}

//修正PlayerPrefs中无法序列化Keyframe
public class KeyframeSerializationSurrogate : System.Runtime.Serialization.ISerializationSurrogate
{
    public void GetObjectData(System.Object obj,
                              System.Runtime.Serialization.SerializationInfo info,
                              System.Runtime.Serialization.StreamingContext context)
    {

        Keyframe keyframe = (Keyframe)obj;
        info.AddValue("time", keyframe.time);
        info.AddValue("value", keyframe.value);
        info.AddValue("inTangent", keyframe.inTangent);
        info.AddValue("outTangent", keyframe.outTangent);
        info.AddValue("inWeight", keyframe.inWeight);
        info.AddValue("outWeight", keyframe.outWeight);
        // weightedMode is stored as the enum value and read back below as an int, then cast to
        // WeightedMode.
        info.AddValue("weightedMode", keyframe.weightedMode);
        info.AddValue("tangentMode", keyframe.tangentMode);
    }

    public System.Object SetObjectData(System.Object obj,
                                      System.Runtime.Serialization.SerializationInfo info,
                                      System.Runtime.Serialization.StreamingContext context,
                                      System.Runtime.Serialization.ISurrogateSelector selector)
    {
        // Keyframe is a struct too, so the filled-in copy has to be returned.
        Keyframe keyframe = (Keyframe)obj;
        keyframe.time = (float)info.GetValue("time", typeof(float));
        keyframe.value = (float)info.GetValue("value", typeof(float));
        keyframe.inTangent = (float)info.GetValue("inTangent", typeof(float));
        keyframe.outTangent = (float)info.GetValue("outTangent", typeof(float));
        keyframe.inWeight = (float)info.GetValue("inWeight", typeof(float));
        keyframe.outWeight = (float)info.GetValue("outWeight", typeof(float));
        keyframe.weightedMode = (WeightedMode)info.GetValue("weightedMode", typeof(int));
        keyframe.tangentMode = (int)info.GetValue("tangentMode", typeof(int));
        return keyframe;
    }
}
