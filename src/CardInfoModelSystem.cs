using LitFramework.LitPool;

public static class CardInfoModelSystem
{
    /// <summary>
    /// Fills the model (weight back to 100) and returns it.
    /// </summary>
    public static CardInfoModel Set(CardInfoModel model, YangHuaConfig config, int level, bool isSelect)
    {
        model.YangHuaConfig = config;
        model.Level = level;
        model.IsSelect = isSelect;
        model.Weight = 100;
        return model;
    }

    /// <summary>
    /// Gives the model back to the pool; do not use it after this call.
    /// </summary>
    public static void Destroy(CardInfoModel model)
    {
        ObjectPool<CardInfoModel>.Release(model);
    }
}
