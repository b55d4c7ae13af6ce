// Stand-in for UnityEngine's Cursor and CursorLockMode (Unity engine, not available here): the mouse cursor's state, kept only.
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None = 0,
        Confined = 2
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
