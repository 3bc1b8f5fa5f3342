/*
 * Extension methods let a component prefab call pooling operations on itself, and each one
 * forwards to the static ObjectPool. The shorter Spawn overloads fill in Quaternion.identity and
 * Vector3.zero.
 */
using UnityEngine;

//
// Extensions Begin:
//
public static class ObjectPoolExtensions {
	// Make a pool:
	public static void CreatePool<T> (this T prefab) where T : Component {
		ObjectPool.CreatePool (prefab);
	}
		
	// Spawn an object
	public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component {
		return ObjectPool.Spawn (prefab, position, rotation);
	}
	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component {
		return ObjectPool.Spawn (prefab, position, Quaternion.identity);
	}
	public static T Spawn<T>(this T prefab) where T : Component {
		return ObjectPool.Spawn (prefab, Vector3.zero, Quaternion.identity);
	}
	
	// Recycle extension:
	public static void Recycle<T>(this T obj) where T : Component {
		ObjectPool.Recycle(obj);
	}
	
	// Count instances:
	public static int Count<T>(T prefab) where	T : Component {
		return ObjectPool.Count (prefab);
	}
}
//
// Extensions End.
//
