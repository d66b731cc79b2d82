using System.Collections.Generic;

/// <summary>
/// One battle level: the enemy's config and its cards. Pooled through
/// ObjectPool&lt;BattleLevelInfoModel&gt; and filled by BattleLevelInfoModelSystem.Set.
/// </summary>
public class BattleLevelInfoModel
{
    public EnemyConfig BattleLevelConfig { get; set; }

    /// <summary>
    /// The enemy's cards, built from YangHuaList and LevelList.
    /// </summary>
    public List<CardInfoModel> BattleLevelCardsList { get; set; }
}
