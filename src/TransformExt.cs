/*
 * Extends Transform with GetPath, which returns the slash-separated hierarchy path from the root
 * object down to the given transform.
 */
using System.Text;
using UnityEngine;

public static class TransformExt
{
    public static string GetPath(this Transform _tra)
    {
        if (_tra == null)
        {
            Debug.Log("对象为空");
            return "";
        }

        StringBuilder sb = new StringBuilder(_tra.name);
        Transform parent = _tra;
        while (parent.parent != null)
        {
            parent = parent.parent;
            // Each ancestor is prepended, so C under B under A yields "A/B/C".
            sb.Insert(0, parent.name + "/");
        }
        return sb.ToString();
    }
}
