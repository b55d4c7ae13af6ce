/*
 * Self-typed singleton base: Awake stores the instance and then calls InitSettings, and
 * SaveSettings flushes staged PlayerPrefs values to disk.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
}

public abstract class SettingsManager<T> : SettingsManager where T : SettingsManager<T>
{
    public static T Instance { get; private set; }

    protected void Awake()
    {
        Instance = (T)this;
        InitSettings();
    }

    protected abstract void InitSettings();

    public void SaveSettings()
    {
        PlayerPrefs.Save();
    }
}
