/*
 * Keeps the open menus as a stack. Only the top menu is active: opening a menu hides the previous
 * top, closing destroys the top and shows the one below, and the Back input goes to the top menu.
 * Menus are created from MenuPrefabs, by type, the first time they are opened.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance;

    public List<Menu> MenuPrefabs;

    private Stack<Menu> _menuStack = new Stack<Menu>();

    void Awake()
    {
        Instance = this;

        InitSceneMenus();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Update()
    {
        if (_menuStack.Count > 0 && InputBindingManager.Instance.MenuInputActionSet.Back.WasPressed)
        {
            _menuStack.Peek().OnBackPressed();
        }
    }

    public void CreateInstance<T>() where T : Menu
    {
        // OfType also matches subclasses and takes the first match in list order. First throws
        // InvalidOperationException when no prefab of type T is listed.
        T prefab = MenuPrefabs.OfType<T>().First();

        Instantiate(prefab, transform);
    }

    public void OpenMenu(Menu instance)
    {
        if (_menuStack.Count > 0)
        {
            _menuStack.Peek().gameObject.SetActive(false);
        }

        _menuStack.Push(instance);
    }

    public void CloseMenu(Menu menu)
    {
        if (_menuStack.Count == 0 || _menuStack.Peek() != menu)
        {
            Debug.LogErrorFormat("{0} cannot be closed because it is not on top", menu.GetType());
            return;
        }

        Destroy(_menuStack.Pop().gameObject);

        if (_menuStack.Count > 0)
        {
            _menuStack.Peek().gameObject.SetActive(true);
        }
    }

    public bool IsMenuOnTop<T>() where T : Menu
    {
        return GetMenuOnTop() is T;
    }

    public Menu GetMenuOnTop()
    {
        return _menuStack.Count > 0 ? _menuStack.Peek() : null;
    }

    // Menus placed in the scene (the main menu) are open from the start
    private void InitSceneMenus()
    {
        // Menus are pushed in the order they are found, so the last child menu found ends up on
        // top.
        foreach (Menu menu in GetComponentsInChildren<Menu>())
        {
            _menuStack.Push(menu);
        }
    }
}
