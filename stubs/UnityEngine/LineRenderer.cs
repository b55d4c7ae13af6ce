// Stand-in for UnityEngine's LineRenderer (Unity engine, not available here): keeps its positions; draws nothing.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

        public int positionCount
        {
            get => _positions.Length;
            set => Array.Resize(ref _positions, value);
        }

        [Obsolete("Use positionCount instead.")]
        public void SetVertexCount(int count) => positionCount = count;

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;
    }
}
