/// <summary>
/// Four directions, with Right as the default value zero.
/// </summary>
public enum Direction
{
    Right,
    Left,
    Up,
    Down
}
