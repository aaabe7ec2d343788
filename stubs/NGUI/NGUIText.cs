// Stand-in for NGUI's NGUIText: only the text alignment enum the game uses.
public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified,
    }
}
