/// <summary>
/// Skill messages sent through MsgManager. Values start at 300 so no two message enums share a
/// value.
/// </summary>
public enum SkillBattleMsg
{
    PlayUseSkillUIAni = 300,
    PlaySkillUIAniEnd,
    WaitDragScreen,
}
