using System.Collections.Generic;

/// <summary>
/// One store theme: its pool row, its cards by grade and the draw weights per grade.
/// </summary>
public class ThemeInfoModel
{
    public StorePoolConfig StoreThemeConfig { get; set; }

    /// <summary>
    /// Grade (0 = secret level) to the theme's cards of that grade.
    /// </summary>
    public Dictionary<int, List<CardInfoModel>> CardsPool { get; set; }

    /// <summary>
    /// Draw weight per grade, copied from StoreThemeConfig.Weight by ThemeInfoModelSystem.Reset.
    /// </summary>
    public List<int> BaseWeightList { get; set; }

    /// <summary>
    /// Weight added per grade after each draw, copied from StoreThemeConfig.WeightAdd.
    /// </summary>
    public List<int> BaseWeightAddList { get; set; }

    /// <summary>
    /// True once battle progress is past the theme's UnlockLevel.
    /// </summary>
    public bool IsUnLocked
    {
        get { return DataModel.Instance.CurrentBattleProcess > StoreThemeConfig.UnlockLevel; }
    }
}
