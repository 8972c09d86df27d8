/// <summary>
/// Bubble colours; Setup places bubbles of White, Green and Grey.
/// </summary>
public enum BubbleColor
{
    White,
    Green,
    Grey,
    Other
}
