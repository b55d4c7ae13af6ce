// Stand-in for UnityEngine's Sprite (Unity engine, not available here): a blank image that only has a name (see Resources.Load).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }
}
