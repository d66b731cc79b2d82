/*
 * A singleton that forwards its lifecycle and battle-data calls to the GestureModelManager
 * singleton, held as an IGameManager. The constructor fetches that instance once, so every later
 * call goes to the same object. Install skips forwarding while isInite is true, and OnUpdate does
 * nothing.
 */
using ILRBaseModel.Config;
using ILRBaseModel.Config.LogicConsts;
using ILRBaseModel.Const;
using LitFramework;
using LitFramework.Persistent;
using System.Collections.Generic;

public class SGameManager : ILRBaseModel.Singleton.Singleton<SGameManager>, ISceneManager
{
	private bool isInite;

	private IGameManager m_GameManager;

    public RoundTP CurRound;
    public bool fakeModel=false;
    public SGameManager()
	{
		m_GameManager = ILRBaseModel.Singleton.Singleton<GestureModel.GestureModelManager>.Instance;
    }
    public void Install()
	{
		if (isInite) return;
        m_GameManager.Install();
    }
    public void OnUpdate()
	{
        
    }
    public void SetBattleData(List<YangHuaAttr> aSelfYangHuaAttrs,List<YangHuaAttr> aEnemyYangHuaAttrs,int aEnemyID)
    {
        m_GameManager.SetBattleData(aSelfYangHuaAttrs,aEnemyYangHuaAttrs, aEnemyID);
    }
	public void Uninstall()
	{
        m_GameManager.Uninstall();
    }
}
