/*
 * Base for pooled effects. InitElement records the owning pool, and RecycleElement later hands the
 * element back to it, so InitElement must run before recycling.
 */
using UnityEngine;

public class FXElementController : MonoBehaviour
{
    protected bool _initialized;

    protected FXPoolController _parentPool;

    public virtual void InitElement(FXPoolController parentPool)
    {
        _initialized = true;
        _parentPool = parentPool;
    }

    protected virtual void RecycleElement()
    {
        _parentPool.RecycleElement(this);
    }
}
