/// <summary>
/// Physics layers of the bubbles; BubbleBackground.SetColor puts each colour on its layer.
/// </summary>
public enum Layer
{
    White_Bubble = 10,
    Green_Bubble = 11
}
