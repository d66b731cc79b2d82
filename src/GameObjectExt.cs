/*
 * Extension methods for Unity GameObjects: one returns an existing component of a type or adds
 * one, and one passes layer changes on to UnityTools.
 */
using LitFramework.Singleton;
using UnityEngine;

public static class GameObjectExt
{
    public static T AddOrGetComponent<T>(this GameObject go) where T : Behaviour
    {
        // The GetComponent lookup runs first, so a second call returns the same component and
        // never adds a duplicate.
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    public static void SetLayer(this GameObject go, int layer, bool children = false)
    {
        UnityTools.SetLayer(go, layer, children);
    }
}
