/// <summary>
/// Battle flow messages sent through MsgManager. Values start at 200 so no two message enums
/// share a value.
/// </summary>
public enum BattleMsg
{
    SceneLoadEnd = 200,
    FristRoundEnd,
    FirstRound,
    ChangeRound,
    CardsIsReady,
    ExcuteEffect,
    DeathYangHua,
    Finish,
}
