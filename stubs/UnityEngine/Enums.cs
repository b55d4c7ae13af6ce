// Stand-in for UnityEngine's small enums (Unity engine, not available here): HideFlags, Space, LogType, SendMessageOptions.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0
    }

    public enum Space
    {
        Self = 1
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
