using System.Collections.Generic;

/// <summary>
/// A battle mode, driven by SGameManager: SetBattleData, then Install starts the battle and
/// Uninstall ends it.
/// </summary>
public interface IGameManager
{
    void Install();
    void Uninstall();
    void SetBattleData(List<YangHuaAttr> aSelfYangHuaAttrs, List<YangHuaAttr> aEnemyYangHuaAttrs, int aEnemyID);
}
