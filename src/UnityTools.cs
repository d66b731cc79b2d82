/*
 * Static helpers for Unity code. They cover 2D checks on the XY plane, a 0 to 360 angle between
 * directions, component lookup and layer setting, rounding a position into an LVector3, and an
 * in-place quicksort driven by a comparison delegate.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnityTools
{
	/// <summary>
	/// Both edges are inclusive, and z is ignored.
	/// </summary>
	public static bool InsideBound2D_XY( Bounds aBound, Vector3 aPos )
	{
		return aPos.x >= aBound.min.x && aPos.x <= aBound.max.x &&
			aPos.y >= aBound.min.y && aPos.y <= aBound.max.y;
	}

	public static void SendMessage<T>(T aGo, string aFuncName, object arg = null) where T : MonoBehaviour
	{
		if (arg == null)
		{
			aGo.SendMessage(aFuncName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			aGo.SendMessage(aFuncName, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// With a 90° angle whose cross product points along up, the result is 270; otherwise it is the
	/// plain 0 to 180 angle.
	/// </summary>
	public static float Angle(Vector3 tDir1, Vector3 tDir2, Vector3 up)
	{
		Vector3 tCross = Vector3.Cross(tDir1, tDir2);
		float angle = Vector3.Angle(tDir1, tDir2);
		if (Vector3.Dot(tCross, up) > 0)
		{
			return 360.0f - angle;
		}
		return angle;
	}
	public static T AddOrGetComponent<T>(GameObject go) where T : Behaviour
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		return comp;
	}

	public static float Magintude2D_XY(Vector3 a)
	{
		return Mathf.Sqrt(a.x * a.x + a.y * a.y);
	}

	public static float Magintude2D_XY(Vector3 a , Vector3 b )
	{
		return Mathf.Sqrt( MagintudeSqr2D_XY(a,b) );
	}

	public static float MagintudeSqr2D_XY(Vector3 a, Vector3 b)
	{
		return (b.x - a.x) * (b.x- a.x) +
			(b.y- a.y) * (b.y- a.y);
	}

	/// <summary>
	/// The Vector3 built here is converted to Vector2 on return, so only x and y survive.
	/// </summary>
	public static Vector2 RandomBoundsPos(Bounds aBound)
	{
		return new Vector3(
			Random.Range(aBound.min.x, aBound.max.x),
			Random.Range(aBound.min.y, aBound.max.y));
	}

	/// <summary>
	/// If the direct lookup fails, the path is split at its first slash: the root is found by name
	/// and the rest is resolved with Transform.Find, which also reaches inactive children.
	/// </summary>
	public static Transform GameObject_FindEx(string aPath)
	{
		GameObject go = GameObject.Find(aPath);
		if (go == null)
		{
			var index = aPath.IndexOf('/');
			if (index < 0) return null;
			
			var p1 = aPath.Substring(0, index);
			var p2 = aPath.Substring(index + 1);
			go = GameObject.Find(p1);
			if (go == null) return null;
			return go.transform.Find(p2);
		}
		return go.transform;
	}

	/// <summary>
	/// With aChild set, the layer is applied recursively to every descendant.
	/// </summary>
	public static void SetLayer(GameObject aObj, int aLayer,bool aChild = false)
	{
		aObj.layer = aLayer;
		if (aChild && aObj.transform.childCount > 0)
		{
			for (int i = 0; i < aObj.transform.childCount; i++)
			{
				SetLayer(aObj.transform.GetChild(i).gameObject, aLayer, aChild);
			}
		}
    }

	/// <summary>
	/// System.Math.Round rounds half to even by default; 1.23456 with aRound 3 becomes 1.235.
	/// </summary>
	public static LVector3 V3_Round(Vector3 aPos,int aRound = 3)
	{
		return new LVector3((float)System.Math.Round(aPos.x,aRound), (float)System.Math.Round(aPos.y, aRound), (float)System.Math.Round(aPos.z, aRound));
	}

    public delegate int ICompareFunction<T>(T a, T b);
    /// <summary>
    /// Sorts in place in ascending order: func returns a negative number when a comes before b, and
    /// a positive number when it comes after.
    /// </summary>
    public static void QuickSort<T>(IList<T> data, ICompareFunction<T> func)
    {
        QuickSortImpr(data, 0, data.Count - 1, func);
    }

    public static void QuickSortImpr<T>(IList<T> data, int low, int high, ICompareFunction<T> func)
    {
        if (low >= high)
            return;

        // The pivot value is taken from the middle element, and posX follows that element's index
        // as swaps move it.
        var x = data[(low + high) / 2];

        var l = low - 1;

        var r = high + 1;

        int posX = (low + high) / 2;

        while (true)
        {
            while (func(data[++l], x) < 0) ;

            while (func(data[--r], x) > 0) ;

            if (l >= r)
                break;

            Swap(data, l, r);

            if (l == posX)
                posX = r;
            else if (r == posX)
                posX = l;

        }

        // When l equals r, that element compares equal to the pivot, so it stays in place and each
        // side is sorted without it.
        if (r == l)
        {
            QuickSortImpr(data, r + 1, high, func);
            QuickSortImpr(data, low, l - 1, func);
            return;
        }

        // Otherwise the pivot element is swapped onto the split index, l or r, so neither
        // recursive range includes it.
        if (posX >= l)
        {
            if (posX != l)
                Swap(data, posX, l);

            QuickSortImpr(data, l + 1, high, func);
            QuickSortImpr(data, low, l - 1, func);
        }
        else
        {
            if (posX != r)
                Swap(data, posX, r);

            QuickSortImpr(data, r + 1, high, func);
            QuickSortImpr(data, low, r - 1, func);
        }
    }

    public static void Swap<T>(IList<T> data, int i, int j)
    {
        T t = data[i];
        data[i] = data[j];
        data[j] = t;
    }
}

/// <summary>
/// A plain float triple that converts to and from Vector3.
/// </summary>
public struct LVector3
{
	public float x;
	public float y;
	public float z;
	public LVector3(float x1, float y1, float z1)
	{
		x = x1;
		y = y1;
		z = z1;
	}
	public LVector3(Vector3 v3)
	{
		x = v3.x;
		y = v3.y;
		z = v3.z;
	}

	public Vector3 v3()
	{
		return new Vector3(x, y, z);
	}
}
