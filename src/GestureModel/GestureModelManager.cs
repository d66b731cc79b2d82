using System.Collections.Generic;
using ILRBaseModel.Singleton;
using LitFramework;
using UnityEngine;

namespace GestureModel
{
    /// <summary>
    /// The slap-card battle mode: keeps the battle data and whose turn it is, lays out the battle
    /// table and its managers, and passes the turn.
    /// </summary>
    public class GestureModelManager : Singleton<GestureModelManager>, IGameManager
    {
        private const string BATTLE_GROUND = "Prefabs/Scene/GestureModelYangHua/BattleGround";
        private const string BATTLE_UI = "Prefabs/UI/Battle/Canvas_Battle";

        private List<YangHuaAttr> _selfYangHuaAttrs;
        private List<YangHuaAttr> _enemyYangHuaAttrs;
        private GameObject _battleGround;

        /// <summary>
        /// The enemy being fought; its AIRandom drives the AI.
        /// </summary>
        public EnemyConfig CurEnemyConfig { get; private set; }

        /// <summary>
        /// Whose turn it is.
        /// </summary>
        public RoundTP CurRound { get; private set; }

        /// <summary>
        /// Battle data has to be set before Install, which starts the battle with it.
        /// </summary>
        public void SetBattleData(List<YangHuaAttr> aSelfYangHuaAttrs, List<YangHuaAttr> aEnemyYangHuaAttrs, int aEnemyID)
        {
            _selfYangHuaAttrs = aSelfYangHuaAttrs;
            _enemyYangHuaAttrs = aEnemyYangHuaAttrs;
            CurEnemyConfig = Configs.EnemyConfigDict[aEnemyID];
        }

        public List<YangHuaAttr> GetSelfYangHuaAttrs()
        {
            return _selfYangHuaAttrs;
        }

        public List<YangHuaAttr> GetEnemyYangHuaAttrs()
        {
            return _enemyYangHuaAttrs;
        }

        /// <summary>
        /// Draws the side that starts, lays out the table, installs the card, AI and touch managers,
        /// shows the battle screen and reports the scene loaded, which starts dealing the cards.
        /// </summary>
        public void Install()
        {
            SetRound(Random.Range(0, 2) == 0 ? RoundTP.Self : RoundTP.Enemy);
            _battleGround = RsLoadManager.Instance.Get(BATTLE_GROUND);
            LitFramework.Singleton.SingletonMono<CameraController>.Instance.sCamera = _battleGround.GetComponentInChildren<Camera>();
            BattleYangHuaManager.Instance.Install();
            AIManager.Instance.Install();
            TouchScreenManager.Instance.Install();
            LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<BattleMsg>(BattleMsg.FristRoundEnd, OnFristRoundEnd);
            UIManager.Instance.Show(BATTLE_UI);
            LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<BattleMsg>(BattleMsg.SceneLoadEnd);
        }

        public void Uninstall()
        {
            LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<BattleMsg>(BattleMsg.FristRoundEnd, OnFristRoundEnd);
            UIManager.Instance.Close(BATTLE_UI);
            TouchScreenManager.Instance.Uninstall();
            AIManager.Instance.Uninstall();
            BattleYangHuaManager.Instance.Uninstall();
            RsLoadManagerSystem.Destroy(_battleGround);
        }

        /// <summary>
        /// Passes the turn to the other side.
        /// </summary>
        public void ChangeRound()
        {
            SetRound(CurRound == RoundTP.Self ? RoundTP.Enemy : RoundTP.Self);
            BroadcastRound();
        }

        /// <summary>
        /// Starts the same battle again with the same data.
        /// </summary>
        public void RestartBattle()
        {
            Uninstall();
            Install();
        }

        /// <summary>
        /// The starting draw has been shown: the first round begins.
        /// </summary>
        private void OnFristRoundEnd(MsgArgs msgArgs)
        {
            BroadcastRound();
        }

        private void SetRound(RoundTP round)
        {
            CurRound = round;
            SGameManager.Instance.CurRound = round;
        }

        private void BroadcastRound()
        {
            LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<BattleMsg>(BattleMsg.ChangeRound, new MsgArgs(CurRound));
        }
    }
}
