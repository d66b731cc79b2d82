/// <summary>
/// A skill used in battle: its SkillBaseConfig ID and the card's level.
/// </summary>
public class SkillAttr
{
    public int ConfigID;
    public int Level;
}
