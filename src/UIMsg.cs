/// <summary>
/// UI messages sent through MsgManager. Values start at 100 so no two message enums share a value.
/// </summary>
public enum UIMsg
{
    RoundShowBegin = 100,
    RoundShowOver,
    CardChange,
    MainMenuUpdate,
    PlayCardSp,
    OutBorder,
    CardFlipOver,
}
