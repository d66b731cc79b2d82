using System;
using System.Collections.Generic;
using Assets.Scripts;

/// <summary>
/// Statistics hub: every BaseStatistician joins StatisticianList and DOTEventHandler when it is
/// constructed.
/// </summary>
public class StatisticManager : LitFramework.Singleton.Singleton<StatisticManager>
{
    public List<BaseStatistician> StatisticianList = new List<BaseStatistician>();

    /// <summary>
    /// Raised with (key, value, tag) for every statistics event.
    /// </summary>
    public event Action<string, string, string> DOTEventHandler;
}
