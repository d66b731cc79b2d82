using System.Collections.Generic;
using System.Linq;
using LitFramework.LitPool;

/// <summary>
/// The player's values, forwarded to AccountManager.LocalData (every set saves the account), and
/// the store's theme models while the store is open.
/// </summary>
public class DataModel : ILRBaseModel.Singleton.Singleton<DataModel>
{
    /// <summary>
    /// Highest card grade; grades run from 0 (the secret level) to MAX_GRADE.
    /// </summary>
    public const int MAX_GRADE = 5;

    private List<ThemeInfoModel> _themeInfoList = new List<ThemeInfoModel>();

    private LocalAccountData LocalData
    {
        get { return AccountManager.Instance.LocalData; }
    }

    public int Gold
    {
        get { return LocalData.Gold; }
        set
        {
            LocalData.Gold = value;
            LocalData.SaveFlag();
        }
    }

    public int Prestige
    {
        get { return LocalData.Prestige; }
        set
        {
            LocalData.Prestige = value;
            LocalData.SaveFlag();
        }
    }

    public int PhysicalPoint
    {
        get { return LocalData.PhysicalPoint; }
        set
        {
            LocalData.PhysicalPoint = value;
            LocalData.SaveFlag();
        }
    }

    public int RestoredLevel
    {
        get { return LocalData.RestoredLevel; }
        set
        {
            LocalData.RestoredLevel = value;
            LocalData.SaveFlag();
        }
    }

    public int RestoredCoin
    {
        get { return LocalData.RestoredCoin; }
        set
        {
            LocalData.RestoredCoin = value;
            LocalData.SaveFlag();
        }
    }

    public int CurrentBattleProcess
    {
        get { return LocalData.CurrentBattleProcess; }
        set
        {
            LocalData.CurrentBattleProcess = value;
            LocalData.SaveFlag();
        }
    }

    public bool HadSeenHelp
    {
        get { return LocalData.HadSeenHelp; }
        set
        {
            LocalData.HadSeenHelp = value;
            LocalData.SaveFlag();
        }
    }

    /// <summary>
    /// The Chinese numeral for n, e.g. 1 gives "一".
    /// </summary>
    public static string GetChineseNum(int n)
    {
        return Formula.NumberToChinese(n);
    }

    /// <summary>
    /// Builds one theme per store pool row, in ID order. Its CardsPool maps every grade 0 to
    /// MAX_GRADE to the level 1 models of the cards whose StoreThemeId holds the row's ID.
    /// </summary>
    public void StartStoreData()
    {
        ReleaseStoreData();
        foreach (StorePoolConfig row in Configs.StorePoolConfigDict.Values.OrderBy(e => e.ID))
        {
            ThemeInfoModel theme = new ThemeInfoModel();
            theme.CardsPool = new Dictionary<int, List<CardInfoModel>>();
            for (int grade = 0; grade <= MAX_GRADE; grade++)
            {
                theme.CardsPool.Add(grade, new List<CardInfoModel>());
            }

            foreach (YangHuaConfig card in Configs.YangHuaConfigDict.Values.OrderBy(e => e.ID))
            {
                if (!card.StoreThemeId.Contains(row.ID))
                {
                    continue;
                }
                theme.CardsPool[card.Grade].Add(CardInfoModelSystem.Set(ObjectPool<CardInfoModel>.Get(), card, 1, false));
            }

            ThemeInfoModelSystem.Reset(theme, row);
            _themeInfoList.Add(theme);
        }
    }

    public List<ThemeInfoModel> GetAllThemeInfo()
    {
        return _themeInfoList;
    }

    /// <summary>
    /// Gives the themes' card models back to the pool and empties the theme list.
    /// </summary>
    public void ReleaseStoreData()
    {
        foreach (ThemeInfoModel theme in _themeInfoList)
        {
            foreach (List<CardInfoModel> cards in theme.CardsPool.Values)
            {
                foreach (CardInfoModel card in cards)
                {
                    CardInfoModelSystem.Destroy(card);
                }
                cards.Clear();
            }
        }
        _themeInfoList.Clear();
    }

    /// <summary>
    /// Records a card won in the store: an owned card goes up one level, a new one is added at
    /// level 1, not selected. The account is saved.
    /// </summary>
    public void GotCard(CardInfoModel c)
    {
        int cardID = c.YangHuaConfig.ID;
        CardRecord record = LocalData.AllCardsGotList.Find(e => e.cardID == cardID);
        if (record != null)
        {
            record.cardLevel++;
        }
        else
        {
            LocalData.AllCardsGotList.Add(new CardRecord() { cardID = cardID, cardLevel = 1, isSelect = false });
        }
        LocalData.SaveFlag();
    }
}
