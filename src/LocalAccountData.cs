using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The saved account. It is kept as JSON in PlayerPrefs under LOCAL_DATA_KEY.
/// </summary>
public class LocalAccountData
{
    public const string LOCAL_DATA_KEY = "LocalData";

    public int Gold;
    public int Prestige;
    public int PhysicalPoint;
    public int RestoredLevel;
    public int RestoredCoin;
    public int CurrentBattleProcess;
    public bool HadSeenHelp;
    public List<CardRecord> AllCardsGotList = new List<CardRecord>();

    /// <summary>
    /// Writes the account to PlayerPrefs, which keeps it on disk.
    /// </summary>
    public void SaveFlag()
    {
        PlayerPrefs.SetString(LOCAL_DATA_KEY, JsonConvert.SerializeObject(this));
    }
}
