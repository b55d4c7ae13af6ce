// Stand-in for UnityEngine's Animator (Unity engine, not available here): takes the parameters set on it; animates nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }
}
