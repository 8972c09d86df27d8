/// <summary>
/// Each value is the scene's build index.
/// </summary>
public enum SceneIndex
{
    Menu = 0,
    Level_1 = 1,
    Level_2 = 2
}
