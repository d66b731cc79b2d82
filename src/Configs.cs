/*
 * Holds every config table as a static dictionary keyed by ID. Load swaps each dictionary for the
 * one that the table's ReturnDictionary builds from the text that LoadText reads under Resources
 * Config. Until Load runs, every dictionary is empty, so an indexer lookup such as
 * YangHuaConfigDict[id] throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every config table, keyed by ID. Load fills them from Resources "Config/&lt;ClassName&gt;".
/// </summary>
public static class Configs
{
    public static Dictionary<int, SkillBaseConfig> SkillBaseConfigDict { get; private set; } = new Dictionary<int, SkillBaseConfig>();
    public static Dictionary<int, ThemeConfig> ThemeConfigDict { get; private set; } = new Dictionary<int, ThemeConfig>();
    public static Dictionary<int, RestoreCoinConfig> RestoreCoinConfigDict { get; private set; } = new Dictionary<int, RestoreCoinConfig>();
    public static Dictionary<int, LanguageConfig> LanguageConfigDict { get; private set; } = new Dictionary<int, LanguageConfig>();
    public static Dictionary<int, EnemyConfig> EnemyConfigDict { get; private set; } = new Dictionary<int, EnemyConfig>();
    public static Dictionary<int, YangHuaConfig> YangHuaConfigDict { get; private set; } = new Dictionary<int, YangHuaConfig>();
    /// <summary>
    /// The store pool table: one row per store theme.
    /// </summary>
    public static Dictionary<int, StorePoolConfig> StorePoolConfigDict { get; private set; } = new Dictionary<int, StorePoolConfig>();

    /// <summary>
    /// Reads every table. A missing table is logged and left empty.
    /// </summary>
    public static void Load()
    {
        // Each assignment replaces the dictionary object. A reference to a dictionary taken before
        // Load keeps the old contents.
        SkillBaseConfigDict = SkillBaseConfig.ReturnDictionary(LoadText("SkillBaseConfig"));
        ThemeConfigDict = ThemeConfig.ReturnDictionary(LoadText("ThemeConfig"));
        RestoreCoinConfigDict = RestoreCoinConfig.ReturnDictionary(LoadText("RestoreCoinConfig"));
        LanguageConfigDict = LanguageConfig.ReturnDictionary(LoadText("LanguageConfig"));
        EnemyConfigDict = EnemyConfig.ReturnDictionary(LoadText("EnemyConfig"));
        YangHuaConfigDict = YangHuaConfig.ReturnDictionary(LoadText("YangHuaConfig"));
        StorePoolConfigDict = StorePoolConfig.ReturnDictionary(LoadText("StorePoolConfig"));
    }

    /// <summary>
    /// Returns the TextAsset's text, or an empty string when Resources.Load finds no asset at that
    /// path.
    /// </summary>
    private static string LoadText(string tableName)
    {
        TextAsset asset = Resources.Load<TextAsset>("Config/" + tableName);
        if (asset == null)
        {
            Log.Error("配置表不存在: Config/" + tableName, LogColor.red);
            // Returning an empty string rather than null means the parser is always handed a
            // string.
            return string.Empty;
        }
        return asset.text;
    }
}

namespace Assets.Scripts.RuntimeScript.Config.Cfg
{
}
