/*
 * Manages the restore coin feature on the main menu. It levels the feature up with gold, builds up
 * coins while the game runs, and pays them out. Install reads the tick interval and calls
 * CheckRestoreFunc. Once battle progress is past the opening level, that call hooks CalculateTime
 * to the GameDriver update event. Each update, CalculateTime checks the seconds recorded for
 * FUNC_RESOTRED. For each full interval it adds coins at the current level's speed, up to the
 * capacity, and then saves the record again. GetRestoredCoin moves the stored coins into gold.
 */
using Assets.Scripts.UI;
using ILRBaseModel.LitSDK;
using ILRBaseModel.Singleton;
using ILRBaseModel.Base;
using LitFramework;
using LitFramework.LitTool;
using LitFramework.Persistent;
using UnityEngine;

/// <summary>
/// 此功能为出门在外领取磨折开启
/// </summary>
public class UIMainModel : Singleton<UIMainModel>, IManager
{
    public UIMainMenu uiMainMenu;

    private const string FUNC_RESOTRED = "FUNC_RESOTRED";

    private int _countTimeInterval;

    #region 

    public void Install()
    {
        // Read before CheckRestoreFunc so CalculateTime already has its divisor when it is hooked.
        _countTimeInterval = CommonData.Instance.calculateTimeInterval;

        CheckRestoreFunc();
    }

	public void Uninstall()
	{
		LitFramework.Singleton.SingletonMono<GameDriver>.Instance.UpdateEventHandler -= CalculateTime;
	}

	/// <summary>
	/// Upgrade the level|0 succ 1 maximum level 2 no enough money  3 battle level don't reach
	/// </summary>
	public int UpgradeRestoredLevel()
    {
        var rlevel = DataModel.Instance.RestoredLevel;

        if (rlevel < Configs.RestoreCoinConfigDict.Count)
        {
            //Info
            var entity = Configs.RestoreCoinConfigDict[rlevel];

            //Check
            if (DataModel.Instance.Gold < entity.Price)
            {
                return 2;
            }
            // The level-up needs battle progress strictly above the entry's Condition. Equal
            // progress returns 3.
            if(DataModel.Instance.CurrentBattleProcess <= entity.Condition)
            {
                return 3;
            }

            //Execute
            DataModel.Instance.Gold -= entity.Price;

            DataModel.Instance.RestoredLevel++;

            LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<UIMsg>(UIMsg.MainMenuUpdate);

            return 0;
        }
        else
            return 1;
    }

    /// <summary>
    /// 有时间开始计时
    /// </summary>
    public bool CheckRestoreFunc()
    {
        // Strictly greater, so progress equal to the opening level does not start the counting.
        var startCount = DataModel.Instance.CurrentBattleProcess > CommonData.Instance.restoreCoinOpenLevelID;
        CheckTimeCounting(startCount);

        return startCount;
    }

    public void CalculateRestoreCoin(int multiple = 1)
    {
        var level = DataModel.Instance.RestoredLevel;
        var list = Configs.RestoreCoinConfigDict;
        var currentCoin = DataModel.Instance.RestoredCoin;

        if (level >= list.Count)
        {
            level = list.Count;
        }

        // Adds speed times multiple, capped at the capacity. For example, 90 stored, speed 5 and
        // multiple 3 gives 105, and a capacity of 100 stores 100.
        currentCoin += list[level].Speed * multiple;
        if (currentCoin > CommonData.Instance.maxRestoreCapacity)
        {
            DataModel.Instance.RestoredCoin = CommonData.Instance.maxRestoreCapacity;
            return;
        }

        DataModel.Instance.RestoredCoin = currentCoin;
    }

    public void GetRestoredCoin(int multiple = 1)
    {
        // Does nothing unless coins are stored. The payout is the stored amount times multiple,
        // and then the store is zeroed.
        if (DataModel.Instance.RestoredCoin > 0)
        {
            DataModel.Instance.Gold += DataModel.Instance.RestoredCoin * multiple;
            DataModel.Instance.RestoredCoin = 0;

            uiMainMenu?.GotRestoredCoin();
        }
    }
    #endregion

    #region 
    private void CheckTimeCounting(bool startCount)
    {
        // Unsubscribes first, so repeated calls never add CalculateTime to the update event twice.
        LitFramework.Singleton.SingletonMono<GameDriver>.Instance.UpdateEventHandler -= CalculateTime;

        if (startCount)
        {
            if (BaseFuncDataManager<FuncRecordManager>.Instance.IsOneOpenFunc(FUNC_RESOTRED))
            {
                BaseFuncDataManager<FuncRecordManager>.Instance.SaveOneOpenFunc(FUNC_RESOTRED, -2);
            }

            LitFramework.Singleton.SingletonMono<GameDriver>.Instance.UpdateEventHandler += CalculateTime;

        }
        else
        {
            if (!BaseFuncDataManager<FuncRecordManager>.Instance.IsOneOpenFunc(FUNC_RESOTRED))
            {
                BaseFuncDataManager<FuncRecordManager>.Instance.RemoveFuncSave(FUNC_RESOTRED);
            }
        }
    }

    /// <summary>
    /// 实现时间的流逝功能 （-2） 天
    /// </summary>
    private void CalculateTime()
    {
        var valueTs = BaseFuncDataManager<FuncRecordManager>.Instance.OpenFuncDisNowTimeS(FUNC_RESOTRED);

        if (valueTs >= _countTimeInterval)
        {
            // Credits whole intervals only. For example, 150 seconds at a 60-second interval gives
            // multiple 2.
            CalculateRestoreCoin(Mathf.FloorToInt(valueTs / _countTimeInterval));
            BaseFuncDataManager<FuncRecordManager>.Instance.SaveOneOpenFunc(FUNC_RESOTRED, -2);
            LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<UIMsg>(UIMsg.MainMenuUpdate);
        }
    }
    #endregion 
}
