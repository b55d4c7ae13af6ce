/// <summary>
/// Holds the game's version as a static string that can be read without an instance.
/// </summary>
public class VersionManager
{
    public static string Version = "0.5.0.3";
}
