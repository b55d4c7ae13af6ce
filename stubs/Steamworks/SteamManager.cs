// Stand-in for Steamworks.NET's SteamManager script: made on first use (a DontDestroyOnLoad GameObject), starts the
// local Steam client stand-in (SteamAPI.Init) and runs its callbacks once a frame in Update.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    protected static SteamManager s_instance;

    protected bool m_bInitialized;

    static SteamManager()
    {
        EngineHost.Resetting += () => s_instance = null;
    }

    protected static SteamManager Instance
    {
        get
        {
            if (s_instance == null)
                return new GameObject("SteamManager").AddComponent<SteamManager>();
            return s_instance;
        }
    }

    public static bool Initialized => Instance.m_bInitialized;

    protected virtual void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        m_bInitialized = SteamAPI.Init();
    }

    protected virtual void OnDestroy()
    {
        if (s_instance != this)
            return;
        s_instance = null;
        if (m_bInitialized)
            SteamAPI.Shutdown();
    }

    protected virtual void Update()
    {
        if (m_bInitialized)
            SteamAPI.RunCallbacks();
    }
}
