/// <summary>
/// One owned card in the saved account.
/// </summary>
public class CardRecord
{
    /// <summary>
    /// YangHuaConfig key.
    /// </summary>
    public int cardID;
    public int cardLevel;
    public bool isSelect;
}
