using System.Collections.Generic;
using LitFramework.LitPool;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the player's account. Load reads it from PlayerPrefs, or starts a new account from
/// Resources "Config/NewAccount" when nothing is saved.
/// </summary>
public class AccountManager : ILRBaseModel.Singleton.Singleton<AccountManager>
{
    private LocalAccountData _localData;

    private List<CardInfoModel> _allCardsPlayerHad;

    /// <summary>
    /// The account; loaded on first use if Load has not run.
    /// </summary>
    public LocalAccountData LocalData
    {
        get
        {
            if (_localData == null)
            {
                Load();
            }
            return _localData;
        }
    }

    public void Load()
    {
        string json = null;
        if (PlayerPrefs.HasKey(LocalAccountData.LOCAL_DATA_KEY))
        {
            json = PlayerPrefs.GetString(LocalAccountData.LOCAL_DATA_KEY);
        }
        if (string.IsNullOrEmpty(json))
        {
            json = Resources.Load<TextAsset>("Config/NewAccount").text;
        }
        _localData = JsonConvert.DeserializeObject<LocalAccountData>(json);
        _allCardsPlayerHad = null;
    }

    /// <summary>
    /// The owned cards as models, one per record of AllCardsGotList. rebuild true makes new models
    /// from the records; false returns the models made last time (making them if there are none),
    /// so the same instances come back.
    /// </summary>
    public List<CardInfoModel> GetAllCardsPlayerHad(bool rebuild)
    {
        if (rebuild || _allCardsPlayerHad == null)
        {
            _allCardsPlayerHad = new List<CardInfoModel>();
            foreach (CardRecord record in LocalData.AllCardsGotList)
            {
                _allCardsPlayerHad.Add(CardInfoModelSystem.Set(ObjectPool<CardInfoModel>.Get(), Configs.YangHuaConfigDict[record.cardID], record.cardLevel, record.isSelect));
            }
        }
        return _allCardsPlayerHad;
    }
}
