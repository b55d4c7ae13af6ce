// Stand-in for Steamworks.NET's Callback<T>: Create registers a handler for callbacks of type T, which
// SteamAPI.RunCallbacks delivers; a handler whose script (a destroyed UnityEngine.Object) is gone is dropped.
namespace Steamworks
{
    public sealed class Callback<T> : ICallbackTarget
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func)
        {
            m_Func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            LocalSteamClient.Register(callback);
            return callback;
        }

        bool ICallbackTarget.Deliver(object payload)
        {
            if (m_Func.Target is UnityEngine.Object owner && owner == null)
                return false;
            if (payload is T param)
                m_Func(param);
            return true;
        }
    }

    internal interface ICallbackTarget
    {
        // False when the handler's owner is gone and it should be dropped.
        bool Deliver(object payload);
    }
}
