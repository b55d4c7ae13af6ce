/// <summary>
/// Bullet pool exposed through a static Instance that Awake sets and OnDestroy clears.
/// </summary>
public class PoliceBulletPoolController : FXPoolController
{
    public static PoliceBulletPoolController Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
