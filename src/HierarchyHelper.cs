/*
 * Searches a GameObject and then each parent in turn for a component of type T, returning default
 * after the root.
 */
using UnityEngine;

public static class HierarchyHelper
{
    public static T GetComponentInParents<T>(GameObject obj)
    {
        T component = obj.GetComponent<T>();

        // Comparing as UnityEngine.Object uses Unity's null check, which also treats destroyed
        // components as null.
        if (component as Object != null)
        {
            return component;
        }

        if (obj.transform.parent != null)
        {
            return HierarchyHelper.GetComponentInParents<T>(obj.transform.parent.gameObject);
        }

        return default(T);
    }
}
