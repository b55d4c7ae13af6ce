/// <summary>
/// Splash FX pool exposed through a static Instance that Awake sets and OnDestroy clears.
/// </summary>
public class WaterSplashPoolController : FXPoolController
{
    public static WaterSplashPoolController Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
