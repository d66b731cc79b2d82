/// <summary>
/// A side, or whose turn it is: Self is the player, Enemy the AI.
/// </summary>
public enum RoundTP
{
    Self,
    Enemy,
    LeaderRound,
}
