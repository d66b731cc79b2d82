/// <summary>
/// A card taken into battle: its YangHuaConfig ID and level.
/// </summary>
public class YangHuaAttr
{
    public int ConfigID;
    public int Level;

    public YangHuaAttr(int configId, int level)
    {
        ConfigID = configId;
        Level = level;
    }
}
