// Stand-in for LitFramework's helpers: node lookup by name, DOTween animations by id, random
// choices.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public static class UnityHelper
{
    /// <summary>
    /// The component T of the first descendant named childName, at any depth; null when none.
    /// </summary>
    public static T GetTheChildNodeComponetScripts<T>(this Transform parent, string childName) where T : Component
    {
        var queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            var node = queue.Dequeue();
            for (int i = 0; i < node.childCount; i++)
            {
                var child = node.GetChild(i);
                if (child.name == childName)
                {
                    return child.GetComponent<T>();
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }

    /// <summary>
    /// Resets local position, rotation and scale.
    /// </summary>
    public static void IdentityTransform(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }
}

public static class AnimationManager
{
    /// <summary>
    /// The DOTween animation components under t, inactive ones included.
    /// </summary>
    public static Component[] GetAllAnim(Transform t)
    {
        return t.GetComponentsInChildren<DOTweenAnimation>(true);
    }

    /// <summary>
    /// Restarts the animations with that id and calls callBack when the longest ends; at once when
    /// there are none.
    /// </summary>
    public static void Restart(Component[] anims, string id, Action callBack = null)
    {
        float longest = 0;
        foreach (var anim in anims.OfType<DOTweenAnimation>().Where(a => a.id == id))
        {
            anim.DORestart();
            longest = Mathf.Max(longest, anim.duration);
        }
        if (longest <= 0)
        {
            callBack?.Invoke();
            return;
        }
        DOTween.Sequence().AppendInterval(longest).AppendCallback(() => callBack?.Invoke());
    }
}

public static class RandomHelper
{
    /// <summary>
    /// min inclusive, max exclusive.
    /// </summary>
    public static int RandomNumber(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// An index drawn with the given weights; -1 when no weight is positive.
    /// </summary>
    public static int RandomByWeight(List<int> weights)
    {
        int total = weights.Where(w => w > 0).Sum();
        if (total <= 0)
        {
            return -1;
        }
        int roll = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Count; i++)
        {
            if (weights[i] <= 0)
            {
                continue;
            }
            roll -= weights[i];
            if (roll < 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// A random element; default for an empty list.
    /// </summary>
    public static T RandomArray<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
