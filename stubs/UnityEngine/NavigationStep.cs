// Stand-in for Unity's navigation update (Unity engine, not available here): moves every active NavMeshAgent once a frame.
namespace UnityEngine
{
    internal static partial class EngineLoop
    {
        static partial void StepNavigation(float dt) { AI.NavMeshAgent.StepAll(dt); }
    }
}
