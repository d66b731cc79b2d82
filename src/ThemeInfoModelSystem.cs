using System.Collections.Generic;

public static class ThemeInfoModelSystem
{
    /// <summary>
    /// Puts every card of the theme's pool back to weight 100.
    /// </summary>
    public static void InitStatus(ThemeInfoModel theme)
    {
        foreach (List<CardInfoModel> cards in theme.CardsPool.Values)
        {
            foreach (CardInfoModel card in cards)
            {
                card.Weight = 100;
            }
        }
    }

    /// <summary>
    /// Sets the pool row and starts the weight lists again from its Weight and WeightAdd (copies,
    /// so the config is never changed).
    /// </summary>
    public static void Reset(ThemeInfoModel theme, StorePoolConfig config)
    {
        theme.StoreThemeConfig = config;
        theme.BaseWeightList = new List<int>(config.Weight);
        theme.BaseWeightAddList = new List<int>(config.WeightAdd);
    }
}
