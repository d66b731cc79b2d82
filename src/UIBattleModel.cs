/*
 * Singleton that joins the battle messages to the battle UI and holds the state of one battle.
 * Install registers seven message handlers and takes a pooled level model, and Uninstall undoes
 * both. The handlers track the current round, add one point to the side whose round it is when a
 * card dies, and on Finish settle the win, progress and gold. Before StartBattle, the player's
 * used cards are chosen with GetSuitablePlayerCards or GetCurrentPlayerUsedCard. StartBattle then
 * builds pooled attribute lists from those cards and the level config and hands them to
 * SGameManager.
 */
using ILRBaseModel.LitSDK;
using ILRBaseModel.Singleton;
using ILRBaseModel.Base;
using Assets.Scripts.UI;
using GestureModel;
using LitFramework;
using LitFramework.LitPool;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Runtime.InteropServices;
using LitFramework.LitTool;
using LitFramework.Persistent;
using Debug = UnityEngine.Debug;
using UnityEngine;

/// <summary>
/// Shared state lives in fields, so every handler reads and writes the same score, round and card
/// selection.
/// </summary>
public class UIBattleModel : Singleton<UIBattleModel>, IManager
{
    public const string CONDITION = "本场战斗限定{0}主题洋画片";
    public const string RESULT_BET = "加注X{0}";

    public UIBattle uiBattle;
    public UIResult uiBattleResult;
    public UIBattleCardChange uiBattleCardChange;
    public UIBattlePrepare uiBattlePrepare;

    public event Action<int> ChangeRoundHandler;

    public event Action<int, int> UseSkillHandler;
    /// <summary>
    /// Subscribers run once. ExcuteDelayAnim invokes this event and then clears it.
    /// </summary>
    public event Action DelayStartRoundHandler;

    /// <summary>
    /// Rented from ListPool in StartBattle and given back in ResetBattleData at the start of the
    /// next battle.
    /// </summary>
    private List<YangHuaAttr> _enemyYangHuaList;
    private List<YangHuaAttr> _myYangHuaList;

    public int FlyUICardNum;

    /// <summary>
    /// Incremented only by OnCardDead and reset by StartBattle and RestartCurrentBattle.
    /// </summary>
    public int MyScore { get; set; }
    public int EnemeyScore { get; set; }

    /// <summary>
    /// -1 means no slot is chosen. SelectChangeCard indexes _currentUsedCard with it, so it must
    /// hold a valid slot before that call.
    /// </summary>
    public int ChoosedCardIndex { get; set; } = -1;

    public bool ReachMaxForce { get; set; }

    /// <summary>
    /// ResultInfo is a struct, so GetResult hands out a copy. Only RaiseBet and OnFinishBattle
    /// change the stored value.
    /// </summary>
    private ResultInfo _result;

    /// <summary>
    /// Replaced with a new list by GetSuitablePlayerCards, so any caller holding the old reference
    /// keeps the old cards.
    /// </summary>
    private List<CardInfoModel> _currentUsedCard = new(3);

    /// <summary>
    /// Pooled object taken in Install, swapped by CurrentBattleLevelInfo(true) and released in
    /// Uninstall.
    /// </summary>
    private BattleLevelInfoModel _currentBattleLevel;

    /// <summary>
    /// Decides which side OnCardDead credits. The FirstRound, ChangeRound and Finish messages set
    /// it.
    /// </summary>
    private RoundTP _currentRound;

    public void Install()
    {
        // Each Register here has a matching UnRegister in Uninstall. If one pair is missing, a
        // handler will still run after teardown or will never run.
        LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<SkillBattleMsg>(SkillBattleMsg.PlayUseSkillUIAni, OnUseSkill);

        LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<BattleMsg>(BattleMsg.Finish, OnFinishBattle);
        LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<BattleMsg>(BattleMsg.FirstRound, OnGetFirstRound);
        LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<BattleMsg>(BattleMsg.ChangeRound, OnChangeRound);

        LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<GestureBattleMsg>(GestureBattleMsg.PickUpCards, OnCardOutBoard);

        LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<UIMsg>(UIMsg.CardFlipOver, OnCardFlipOver);

        LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<BattleMsg>(BattleMsg.DeathYangHua, OnCardDead);
        ChoosedCardIndex = -1;
        _currentBattleLevel = ObjectPool<BattleLevelInfoModel>.Get();
    }

    public void Uninstall()
    {
        LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<SkillBattleMsg>(SkillBattleMsg.PlayUseSkillUIAni, OnUseSkill);

        LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<BattleMsg>(BattleMsg.Finish, OnFinishBattle);
        LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<BattleMsg>(BattleMsg.FirstRound, OnGetFirstRound);
        LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<BattleMsg>(BattleMsg.ChangeRound, OnChangeRound);

        LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<GestureBattleMsg>(GestureBattleMsg.PickUpCards, OnCardOutBoard);

        LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<UIMsg>(UIMsg.CardFlipOver, OnCardFlipOver);

        LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<BattleMsg>(BattleMsg.DeathYangHua, OnCardDead);
        ChoosedCardIndex = -1;
        LitFramework.Singleton.Singleton<UIManager>.Instance.Close("Prefabs/UI/Battle/Canvas_Battle");
        ObjectPool<BattleLevelInfoModel>.Release(_currentBattleLevel);
    }

    #region Callback

    private void OnUseSkill(MsgArgs obj)
    {
        // The payload order is round at index 0 and SkillAttr at index 1, the same order
        // SelectSkill broadcasts.
        var round = obj.Get<RoundTP>(0);
        var skillAttr = obj.Get<SkillAttr>(1);

        uiBattle.PlaySkill(round, skillAttr);
    }

    private void OnGetFirstRound(MsgArgs obj)
    {
        _currentRound = obj.Get<RoundTP>(0);
        uiBattle.GetFirstBattle(_currentRound);
    }

    private void OnChangeRound(MsgArgs obj)
    {
        _currentRound = obj.Get<RoundTP>(0);
        uiBattle.ChangeRound(_currentRound);
    }

    /// <summary>
    /// The player wins with more cards taken than the enemy, as the result screen shows it.
    /// </summary>
    private void OnFinishBattle(MsgArgs obj)
    {
        //这里用于记录战斗结果
        _currentRound = obj.Get<RoundTP>(0);

        // Strictly greater, so a tie counts as a loss. For example, 3 to 3 gives isWin false.
        _result.isWin = MyScore > EnemeyScore;

        // Progress rises only on a win and stops at the number of enemy configs. With 10 configs,
        // progress 10 stays 10.
        if (_result.isWin && DataModel.Instance.CurrentBattleProcess < Configs.EnemyConfigDict.Count)
        {
            DataModel.Instance.CurrentBattleProcess++;
        }

        // The gold is added whether the battle was won or lost.
        DataModel.Instance.Gold += _result.gotResult;

        LitFramework.Singleton.Singleton<UIManager>.Instance.Show("Prefabs/UI/Battle/Canvas_Result");
    }

    /// <summary>
    /// 这里可以播放加金币影响
    /// </summary>
    /// <param name="obj"></param>
    private void OnCardFlipOver(MsgArgs obj)
    {
        var YangHuaControl = obj.Get<BattleYangHuaControl>(0);
        var oriPos = YangHuaControl.transform.position;

        var config = YangHuaControl.CurYangHuaConfig;

        // Passes the card's world position and config, whether Killer equals 0, and the death
        // index to the UI card animation.
        uiBattle.ExecuteGotUICardAnim(oriPos, config, YangHuaControl.Killer == 0, YangHuaControl.DeathIndex, YangHuaControl);
    }

    private void OnCardDead(MsgArgs obj)
    {
        // Each death message adds exactly one point to the side whose round is current.
        if (_currentRound == RoundTP.Self)
        {
            MyScore += 1;
        }
        else
        {
            EnemeyScore += 1;
        }

        Log.Info($"双方比分 我方 {MyScore} : 对方 {EnemeyScore}");
    }

    private void OnCardOutBoard(MsgArgs obj)
    {
        var yangHua = obj.Get<BattleYangHuaControl>(0);
        var pos = yangHua.transform.position;

        // Converts the card's world position from the scene camera to a point under
        // uiBattle.RootTrans, so the outline is drawn over the card.
        var uiPos = LitTool.World2UIPos(pos, LitFramework.Singleton.SingletonMono<CameraController>.Instance.sCamera, LitFramework.Singleton.Singleton<UIManager>.Instance.UICam, uiBattle.RootTrans);

        uiBattle.PlayOutLine(uiPos);
    }
    #endregion


    #region Start battle

    /// <summary>
    /// Any multiple above -1 turns on fakeModel and loads the specified gesture config, and both
    /// rosters are repeated multiple times. For example, multiple 2 with 3 used cards and 4 enemies
    /// gives 6 and 8 entries. Multiple 0 selects that config but adds no cards. The default -1
    /// loads the normal config and adds each card once.
    /// </summary>
    public void StartBattle(int multiple = -1)
    {
        // Runs before new lists are rented, so the previous battle's lists go back to the pool
        // first.
        ResetBattleData();

        SGameManager.Instance.fakeModel = multiple > -1;

        if (SGameManager.Instance.fakeModel)
        {
            BattleGestureModelData.Instance = LocalDataHandle.LoadConfig_Specify<BattleGestureModelData>();
        }
        else
        {
            BattleGestureModelData.Instance = LocalDataHandle.LoadConfig_Normal<BattleGestureModelData>();
        }

        _myYangHuaList = ListPool<YangHuaAttr>.Get();
        _enemyYangHuaList = ListPool<YangHuaAttr>.Get();

        var enemyConfig = _currentBattleLevel.BattleLevelConfig;

        if (SGameManager.Instance.fakeModel)
        {
            for (int i = 0; i < multiple; i++)
            {
                for (int j = 0; j < _currentUsedCard.Count; j++)
                {
                    var each = _currentUsedCard[j];

                    var cid = each.YangHuaConfig.ID;
                    var lv = each.Level;

                    var yangHuaAttr = new YangHuaAttr(cid, lv);
                    _myYangHuaList.Add(yangHuaAttr);
                }

                for (int j = 0; j < enemyConfig.YangHuaList.Count; j++)
                {
                    var eid = enemyConfig.YangHuaList[j];
                    // LevelList is read by the same index as YangHuaList, so it must be at least
                    // as long.
                    var elv = enemyConfig.LevelList[j];

                    var enemyAttr = new YangHuaAttr(eid, elv);
                    _enemyYangHuaList.Add(enemyAttr);
                }
            }
        }
        else
        {
            for (int i = 0; i < _currentUsedCard.Count; i++)
            {
                var each = _currentUsedCard[i];

                var cid = each.YangHuaConfig.ID;
                var lv = each.Level;

                var yangHuaAttr = new YangHuaAttr(cid, lv);
                _myYangHuaList.Add(yangHuaAttr);
            }

            for (int i = 0; i < enemyConfig.YangHuaList.Count; i++)
            {
                var eid = enemyConfig.YangHuaList[i];
                var elv = enemyConfig.LevelList[i];

                var enemyAttr = new YangHuaAttr(eid, elv);
                _enemyYangHuaList.Add(enemyAttr);
            }
        }
        // The data is set before Install, so the game manager starts with both rosters and the
        // enemy ID.
        SGameManager.Instance.SetBattleData(_myYangHuaList, _enemyYangHuaList, enemyConfig.ID);
        SGameManager.Instance.Install();
    }

    /// <summary>
    /// 测试用
    /// </summary>
    public void RestartCurrentBattle()
    {
        // Resets only the scores. The rosters, the result and the level are left as they are.
        MyScore = 0;
        EnemeyScore = 0;
        GestureModelManager.Instance.RestartBattle();
    }

    #region 技能相关

    /// <summary>
    /// 这里不提倡直接使用YangHuaControl，防止销毁导致的问题
    /// </summary>
    /// <param name="configID"></param>
    public void SelectSkill(int configID)
    {
        Log.Info("选中卡牌   " + configID.ToString(), LogColor.white);

        // Matches configID against each card's SkillID. If no used card matches, First throws
        // InvalidOperationException.
        var usedCard = _currentUsedCard.Where(e => e.YangHuaConfig.SkillID == configID).First();

        var skillA = new SkillAttr()
        {
            ConfigID = usedCard.YangHuaConfig.SkillID,
            Level = usedCard.Level
        };

        // OnUseSkill, registered in Install, receives this broadcast and plays the skill on
        // uiBattle.
        LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<SkillBattleMsg>(SkillBattleMsg.PlayUseSkillUIAni, new MsgArgs(RoundTP.Self, skillA));
    }

    public void ExcuteDelayAnim()
    {
        DelayStartRoundHandler?.Invoke();
        // Cleared after invoking, so later calls do nothing until someone subscribes again.
        DelayStartRoundHandler = null;
    }
    #endregion

    #region 

    public ResultInfo GetResult()
    {
        return _result;
    }

    /// <summary>
    /// 加注
    /// </summary>
    public void RaiseBet()
    {
        // Cycles through the bet options. With 3 options, betNum 2 becomes 3 and wraps to 0.
        _result.betNum++;

        _result.betNum %= CommonData.Instance.BetNum.Count;
        uiBattlePrepare.UpdateRaiseBet();
    }


    private void ResetBattleData()
    {
        MyScore = 0;
        EnemeyScore = 0;

        // The null checks cover the first battle, before any list has been rented.
        if (_myYangHuaList != null)
            ListPool<YangHuaAttr>.Release(_myYangHuaList);
        if (_enemyYangHuaList != null)
            ListPool<YangHuaAttr>.Release(_enemyYangHuaList);
    }

    #endregion

    /// <summary>
    /// update 每次进入前
    /// </summary>
    public BattleLevelInfoModel CurrentBattleLevelInfo(bool update = false)
    {
        // Without update it returns the cached model. With update it releases that model and
        // builds a new one from the enemy config keyed by the current battle progress.
        if (!update)
            return _currentBattleLevel;

        var battleProgress = DataModel.Instance.CurrentBattleProcess;
        ObjectPool<BattleLevelInfoModel>.Release(_currentBattleLevel);

        return _currentBattleLevel = BattleLevelInfoModelSystem.Set(ObjectPool<BattleLevelInfoModel>.Get(), Configs.EnemyConfigDict[battleProgress]);
    }

    public List<CardInfoModel> GetCurrentEnemeyCards()
    {
        // Always refreshes the level first, so the cards follow the latest progress.
        return CurrentBattleLevelInfo(true).BattleLevelCardsList;
    }

    public List<CardInfoModel> PlayerAllHadCardsTotalInfoList()
    {
        return AccountManager.Instance.GetAllCardsPlayerHad(false);
    }

    /// <summary>
    /// 一键推荐配置
    /// </summary>
    /// <returns></returns>
    public List<CardInfoModel> OneKeyReady()
    {
        return GetSuitablePlayerCards();
    }

    /// <summary>
    /// 只升级卡牌不代表会使用
    /// </summary>
    /// <param name="cardID"></param>
    /// <param name="newLevel"></param>
    public void UpgradeCard(int cardID, int newLevel)
    {
        AccountManager.Instance.LocalData.SaveFlag();
    }

    /// <summary>
    /// 每回合获取如果没达到3张就调用这里
    /// </summary>
    /// <returns></returns>
    public List<CardInfoModel> GetSuitablePlayerCards(BattleLevelInfoModel battleLevelInfoModel = null)
    {
        // With no model given, it uses the cached level without refreshing it.
        if (battleLevelInfoModel == null)
            battleLevelInfoModel = CurrentBattleLevelInfo();

        var themeCardAccount = battleLevelInfoModel.BattleLevelConfig.CardsNum;

        var scopeTheme = battleLevelInfoModel.BattleLevelConfig.SpecifyThemeID;
        var totalList = AccountManager.Instance.GetAllCardsPlayerHad(true);

        // Filters by the level's themes only when it names any. Cards are then sorted by grade
        // ascending, then by level ascending, and the first CardsNum are taken. For example, with
        // CardsNum 3 and five owned cards, the three lowest-grade cards are chosen and marked
        // selected.
        var resultList = (scopeTheme.Count <= 0 ? totalList : totalList.Where(k => scopeTheme.Contains(k.YangHuaConfig.ThemeID)))
            .OrderBy(e => e.YangHuaConfig.Grade).ThenBy(e => e.Level)
            .Take(themeCardAccount);
        _currentUsedCard = resultList.ToList();

        _currentUsedCard.ForEach(e => e.IsSelect = true);
        return _currentUsedCard;
    }

    /// <summary>
    /// Update used list of current ifluding level
    /// </summary>
    /// <returns></returns>
    public List<CardInfoModel> GetCurrentPlayerUsedCard(bool isStored = true)
    {
        // Returns the cached list when isStored is true and the list is not empty. Otherwise it
        // destroys the current models and rebuilds the list from the saved selection.
        if (isStored && _currentUsedCard.Count > 0) return _currentUsedCard;

        _currentUsedCard.ForEach(k => CardInfoModelSystem.Destroy(k));
        _currentUsedCard.Clear();
        var result = AccountManager.Instance.LocalData.AllCardsGotList.Where(e => e.isSelect);

        if (result.Count() > 0)
        {
            for (int i = 0; i < result.Count(); i++)
            {
                // Maps each selected saved entry to the model at the same index in
                // GetAllCardsPlayerHad(false), so the two lists must be in the same order.
                _currentUsedCard.Add(AccountManager.Instance.GetAllCardsPlayerHad(false)[AccountManager.Instance.LocalData.AllCardsGotList.IndexOf(result.ElementAt(i))]);
            }
        }
        else
        {
            // With nothing saved as selected, it falls back to the recommended set.
            _currentUsedCard = GetSuitablePlayerCards();
        }

        return _currentUsedCard;
    }

    public void SelectChangeCard(int index)
    {

        // Deselects the card in the chosen slot and puts the player's owned card at index in its
        // place, then broadcasts that index.
        _currentUsedCard[ChoosedCardIndex].IsSelect = false;
        _currentUsedCard[ChoosedCardIndex] = PlayerAllHadCardsTotalInfoList()[index];
        LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<UIMsg>(UIMsg.CardChange, new MsgArgs(index));

    }
    #endregion

}

/// <summary>
/// LayoutKind.Auto lets the runtime order these fields.
/// </summary>
[StructLayout(LayoutKind.Auto)]
public struct ResultInfo
{
    public int gotResult;
    public int betNum;
    public bool isWin;

    /// <summary>
    /// Writes only betNum. gotResult and isWin keep their values.
    /// </summary>
    public void Set(int betNum)
    {
        this.betNum = betNum;
    }
}
