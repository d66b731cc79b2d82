// Stand-in for LitFramework's small services: the per-frame driver, the input gate, the ad
// service (no ads here) and the function-open records.
using System;
using UnityEngine;

/// <summary>
/// Raises UpdateEventHandler once every frame.
/// </summary>
public class GameDriver : LitFramework.Singleton.SingletonMono<GameDriver>
{
    public event Action UpdateEventHandler;

    private void Update()
    {
        UpdateEventHandler?.Invoke();
    }
}

namespace LitFramework.InputSystem
{
    /// <summary>
    /// Gates all player input: taps on buttons and strokes on the screen.
    /// </summary>
    public class InputControlManager : Singleton.SingletonMono<InputControlManager>
    {
        public bool IsEnable { get; set; } = true;
    }
}

/// <summary>
/// Ad service stand-in: a rewarded video "plays" at once and reports RewardResult.
/// </summary>
public class ADManager : LitFramework.Singleton.Singleton<ADManager>
{
    public Action<bool> RewardPlayEventHandler;

    /// <summary>
    /// Stand-in only: what the next video reports; true unless a test sets it false.
    /// </summary>
    public bool RewardResult = true;

    public void ShowRewardedVedio()
    {
        RewardPlayEventHandler?.Invoke(RewardResult);
    }
}

public class BaseFuncDataManager<T> where T : class, new()
{
    public static T Instance
    {
        get { return LitFramework.Singleton.Singleton<T>.Instance; }
    }
}

/// <summary>
/// Function-open records kept in PlayerPrefs: the time stamp at which each was saved.
/// </summary>
public class FuncRecordManager : BaseFuncDataManager<FuncRecordManager>
{
    private const string PREFIX = "FuncRecord_";

    public bool IsOneOpenFunc(string key)
    {
        return !PlayerPrefs.HasKey(PREFIX + key);
    }

    public void SaveOneOpenFunc(string key, int value)
    {
        PlayerPrefs.SetString(PREFIX + key, LitFramework.LitTool.LitTool.GetTimeStamp().ToString());
    }

    public long OpenFuncDisNowTimeS(string key)
    {
        return LitFramework.LitTool.LitTool.GetTimeStamp() - long.Parse(PlayerPrefs.GetString(PREFIX + key, "0"));
    }

    public void RemoveFuncSave(string key)
    {
        PlayerPrefs.DeleteKey(PREFIX + key);
    }
}
