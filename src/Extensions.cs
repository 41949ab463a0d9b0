using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
	/// <summary>
	/// A random element, or the default when the list is empty.
	/// </summary>
	public static T RandomItem<T>(this IList<T> list)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		return list[Random.Range(0, list.Count)];
	}

	public static Vector3 XZ(this Vector3 vector)
	{
		return new Vector3(vector.x, 0f, vector.z);
	}

	public static Vector3 Y(this Vector3 vector)
	{
		return new Vector3(0f, vector.y, 0f);
	}

	public static void Set(this Transform transform, Transform other)
	{
		transform.position = other.position;
		transform.rotation = other.rotation;
	}
}
