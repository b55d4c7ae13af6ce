/// <summary>
/// Plain FX pool with no behaviour of its own; cars request explosion effects from it.
/// </summary>
public class ExplosionPoolController : FXPoolController
{
}
