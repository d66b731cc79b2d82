using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Global tuning values, read from Resources "Config/CommonData" (JSON, keys as the field names).
/// </summary>
public class CommonData
{
    public static CommonData Instance { get; private set; }

    /// <summary>
    /// Hint uses per theme and per purchase in the store.
    /// </summary>
    public int DefaultTipsNum;
    /// <summary>
    /// Percent chance that the store's top card may come from the secret level.
    /// </summary>
    public int SecretCardWeight;
    /// <summary>
    /// Half of a store card flip, in seconds.
    /// </summary>
    public float CardFlipTime;
    /// <summary>
    /// Length of the first-turn draw, in seconds.
    /// </summary>
    public float StrokeAllTime;
    /// <summary>
    /// Sprite swap interval during the first-turn draw, in seconds.
    /// </summary>
    public float StrokeChangeTime;
    /// <summary>
    /// Language IDs of the enemy's lines on its turn.
    /// </summary>
    public List<int> enemySaySomethingList;
    public float roundScaleTime;
    public float roundIntervalTime;
    public float roundMovetime;
    /// <summary>
    /// How far the enemy hand sits beyond its drag.
    /// </summary>
    public float AIHandBackDis;
    public float handScaleRatio;
    public float handBackRatio;
    /// <summary>
    /// Language IDs of the line said when the player starts.
    /// </summary>
    public List<int> chooseTurnISayList;
    /// <summary>
    /// Language IDs of the line said when the enemy starts.
    /// </summary>
    public List<int> chooseEnemySayList;
    /// <summary>
    /// Bet multipliers; the bet index of a battle points into this list.
    /// </summary>
    public List<int> BetNum;
    /// <summary>
    /// Card list repetitions in the ad-started battle.
    /// </summary>
    public int fakeMultiple;
    /// <summary>
    /// Idle coin cap.
    /// </summary>
    public int maxRestoreCapacity;
    /// <summary>
    /// The store plays its "r3" animation for grades at or below this.
    /// </summary>
    public int PlayAnimGrade;
    public int LargeNumberKeepBit;
    public float CreateYanghuaIntervalTime;
    public int CardDownAreaXNum;
    public int CardDownAreaYNum;
    /// <summary>
    /// Seconds per idle coin interval.
    /// </summary>
    public int calculateTimeInterval;
    /// <summary>
    /// Battle progress after which idle coins start.
    /// </summary>
    public int restoreCoinOpenLevelID;

    public static void Load()
    {
        TextAsset asset = Resources.Load<TextAsset>("Config/CommonData");
        Instance = JsonConvert.DeserializeObject<CommonData>(asset.text);
    }
}
