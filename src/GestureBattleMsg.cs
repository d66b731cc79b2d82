/// <summary>
/// Gesture messages sent through MsgManager. Values start at 400 so no two message enums share a
/// value.
/// </summary>
public enum GestureBattleMsg
{
    PickUpCards = 400,
}
