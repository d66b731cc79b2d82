/// <summary>
/// A card as the UI and the store use it: its config, level and selection. Pooled through
/// ObjectPool&lt;CardInfoModel&gt; and filled by CardInfoModelSystem.Set.
/// </summary>
public class CardInfoModel
{
    public YangHuaConfig YangHuaConfig { get; set; }

    /// <summary>
    /// Store draw weight within its grade, 0 to 100.
    /// </summary>
    public int Weight { get; set; } = 100;

    public bool IsSelect { get; set; }

    public int Level { get; set; }

    /// <summary>
    /// The card's skill Attack times its level.
    /// </summary>
    public int Force
    {
        get { return Configs.SkillBaseConfigDict[YangHuaConfig.SkillID].Attack * Level; }
    }
}
