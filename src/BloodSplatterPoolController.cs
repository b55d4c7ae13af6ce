/// <summary>
/// FX pool exposed through a static Instance that Awake sets and OnDestroy clears.
/// </summary>
public class BloodSplatterPoolController : FXPoolController
{
    public static BloodSplatterPoolController Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
