// Stand-in for UnityEngine's Camera (Unity engine, not available here): Camera.main; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> s_Enabled = new List<Camera>();

        // The first enabled Camera (in creation order) on an active GameObject tagged "MainCamera".
        public static Camera main
        {
            get
            {
                Camera best = null;
                foreach (Camera c in s_Enabled)
                    if (c.m_GameObject.CompareTag("MainCamera") && (best is null || c.m_InstanceID < best.m_InstanceID)) best = c;
                return best;
            }
        }

        internal override void OnEngineEnable() => s_Enabled.Add(this);
        internal override void OnEngineDisable() => s_Enabled.RemoveAll(c => ReferenceEquals(c, this));
    }
}
