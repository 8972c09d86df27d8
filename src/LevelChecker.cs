/// <summary>
/// One static int, finish_level, shared program-wide; it starts at zero.
/// </summary>
public class LevelChecker
{
    public static int finish_level;
}
