/*
 * Gives each menu type one static Instance, set in Awake and cleared in OnDestroy, plus static
 * Open and Close methods that go through MenuManager. Open creates the instance from its prefab
 * when none exists, and relies on Awake having set Instance before OpenMenu runs.
 */
using UnityEngine;

public abstract class Menu<T> : Menu where T : Menu<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }

    protected virtual void OnDestroy()
    {
        Instance = null;
    }

    public static void Open()
    {
        if (Instance == null)
        {
            MenuManager.Instance.CreateInstance<T>();
        }

        MenuManager.Instance.OpenMenu(Instance);
    }

    public static void Close()
    {
        if (Instance == null)
        {
            Debug.LogErrorFormat("Trying to close menu {0} but Instance is null", typeof(T));
            return;
        }

        MenuManager.Instance.CloseMenu(Instance);
    }

    public override void OnBackPressed()
    {
        Close();
    }
}

public abstract class Menu : MonoBehaviour
{
    public abstract void OnBackPressed();
}
