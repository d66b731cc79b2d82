/// <summary>
/// Two values naming Bezier curve kinds: cubic and quadratic.
/// </summary>
public enum BezierTP
{
    Cubic,
    Quadratic,
}
