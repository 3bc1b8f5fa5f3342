using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools copies of a prefab: Spawn hands back a recycled copy before it makes a new one, and
/// Recycle deactivates a copy back into its prefab's pool.
/// </summary>
public static class ObjectPool {

	private static Dictionary<Component, List<Component>> mPooled = new Dictionary<Component, List<Component>> ();
	private static Dictionary<Component, Component> mSpawned = new Dictionary<Component, Component> ();

	public static void CreatePool<T> (T prefab) where T : Component {
		if (!mPooled.ContainsKey (prefab)) {
			mPooled [prefab] = new List<Component> ();
		}
	}

	public static T Spawn<T> (T prefab, Vector3 position, Quaternion rotation) where T : Component {
		CreatePool (prefab);
		List<Component> pool = mPooled [prefab];
		T obj = null;
		// Copies destroyed with their scene are dropped.
		while (obj == null && pool.Count > 0) {
			obj = (T)pool [0];
			pool.RemoveAt (0);
		}
		if (obj == null) {
			obj = Object.Instantiate (prefab);
		}
		obj.transform.position = position;
		obj.gameObject.SetActive (true);
		mSpawned [obj] = prefab;
		return obj;
	}

	public static void Recycle<T> (T obj) where T : Component {
		Component prefab;
		if (mSpawned.TryGetValue (obj, out prefab)) {
			mSpawned.Remove (obj);
			mPooled [prefab].Add (obj);
			obj.gameObject.SetActive (false);
		} else {
			Object.Destroy (obj.gameObject);
		}
	}

	public static int Count<T> (T prefab) where T : Component {
		List<Component> pool;
		return mPooled.TryGetValue (prefab, out pool) ? pool.Count : 0;
	}
}
