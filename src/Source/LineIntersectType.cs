/// <summary>
/// Intersection results: None = -1, then OnBothExtend through OnBothLine numbered 0 to 3.
/// </summary>
public enum LineIntersectType
{
    None = -1,
    OnBothExtend,
    OnFirstLine,
    OnSecondLine,
    OnBothLine
}
