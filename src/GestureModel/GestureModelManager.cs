using System.Collections.Generic;
using ILRBaseModel.Singleton;

namespace GestureModel
{
    /// <summary>
    /// The slap-card battle mode: keeps the battle data, whose turn it is, and installs the battle.
    /// </summary>
    public class GestureModelManager : Singleton<GestureModelManager>, IGameManager
    {
        private List<YangHuaAttr> _selfYangHuaAttrs;
        private List<YangHuaAttr> _enemyYangHuaAttrs;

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

        public void Install()
        {
        }

        public void Uninstall()
        {
        }

        /// <summary>
        /// Passes the turn to the other side.
        /// </summary>
        public void ChangeRound()
        {
        }

        /// <summary>
        /// Starts the same battle again with the same data.
        /// </summary>
        public void RestartBattle()
        {
        }
    }
}
