using System.Collections.Generic;
using LitFramework.LitPool;

public static class BattleLevelInfoModelSystem
{
    /// <summary>
    /// Fills the model from the enemy config and returns it. Card models left from an earlier use
    /// of the pooled model go back to the pool first.
    /// </summary>
    public static BattleLevelInfoModel Set(BattleLevelInfoModel model, EnemyConfig enemyConfig)
    {
        model.BattleLevelConfig = enemyConfig;
        if (model.BattleLevelCardsList == null)
        {
            model.BattleLevelCardsList = new List<CardInfoModel>();
        }
        else
        {
            model.BattleLevelCardsList.ForEach(e => CardInfoModelSystem.Destroy(e));
            model.BattleLevelCardsList.Clear();
        }

        // LevelList is read at the same index as YangHuaList.
        for (int i = 0; i < enemyConfig.YangHuaList.Count; i++)
        {
            YangHuaConfig config = Configs.YangHuaConfigDict[enemyConfig.YangHuaList[i]];
            model.BattleLevelCardsList.Add(CardInfoModelSystem.Set(ObjectPool<CardInfoModel>.Get(), config, enemyConfig.LevelList[i], false));
        }
        return model;
    }
}
