// Stand-in for the Unity engine: objects, components, hierarchy, behaviours and coroutines.
// The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		public string name { get; set; }

		// As in Unity, a destroyed object, or a component made with new and on no object, compares
		// equal to null.
		static bool Gone(Object o) { return o is null || o.mDestroyed || (o is Component c && c.mGameObject == null); }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = Gone(a);
			bool bNull = Gone(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && this == null); }
		public override int GetHashCode() { return base.GetHashCode(); }
		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object o) { Engine.Destroy(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go == null) return;
			Transform t = go.transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.mKeep = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject go)
				return (T)(Object)Engine.Clone(go, null);
			Component c = original as Component;
			GameObject copy = Engine.Clone(c.gameObject, null);
			return (T)(Object)copy.mComponents[c.gameObject.mComponents.IndexOf(c)];
		}

		/// <summary>
		/// The rotation argument is ignored here, unlike Unity, which sets the copy's rotation.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			GameObject go = copy as GameObject ?? (copy as Component).gameObject;
			go.transform.position = position;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool mActiveSelf = true;
		internal bool mKeep;
		internal bool mInScene = true;
		internal List<Component> mComponents = new List<Component>();

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			mInScene = !Engine.mCreatingPrefab;
			// Every object gets a RectTransform here, where Unity gives a plain Transform to an
			// object not made for the UI.
			Attach(new RectTransform());
			Engine.mObjects.Add(this);
		}

		public Transform transform { get { return (Transform)mComponents[0]; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !mDestroyed && mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			mActiveSelf = value;
			if (activeInHierarchy)
				Engine.AwakeAll(this);
			else
				Engine.StopCoroutinesUnder(this);
		}

		internal void Attach(Component c)
		{
			c.mGameObject = this;
			c.name = name;
			mComponents.Add(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (c is MonoBehaviour mb) Engine.mBehaviours.Add(mb);
			if (mInScene && activeInHierarchy) Engine.AwakeAll(this);
			return c;
		}

		public T GetComponent<T>() { return mComponents.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return mComponents.OfType<T>().ToArray(); }

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in transform.mChildren.ToList())
				foreach (GameObject go in child.gameObject.SelfAndDescendants())
					yield return go;
		}

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return SelfAndDescendants().SelectMany(g => g.mComponents.OfType<T>()).ToArray(); }

		/// <summary>
		/// A name with slashes matches only a whole name here, whereas Unity reads it as a path
		/// down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.mObjects.FirstOrDefault(g => g.mInScene && g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.mObjects.FirstOrDefault(g => g.mInScene && g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject?.transform; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && mGameObject != null && mGameObject.activeInHierarchy; } }
	}

	public class Transform : Component
	{
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				mParent?.mChildren.Remove(this);
				mParent = value;
				value?.mChildren.Add(this);
			}
		}

		public Vector3 position
		{
			// Positions here add up along the parents only, ignoring their rotation and scale,
			// which Unity applies.
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		/// <summary>
		/// The angles are simply added, unlike Unity, which composes the rotation in local space.
		/// </summary>
		public void Rotate(Vector3 eulers) { eulerAngles = eulerAngles + eulers; }

		/// <summary>The child of that name, active or not.</summary>
		public Transform Find(string name) { return mChildren.FirstOrDefault(c => c.gameObject.name == name); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mMethodName;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWaitFor;
		internal float mResumeAt;
		internal int mYieldFrame;
		internal bool mDone;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.mOwner == this && c.mMethodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.mOwner == this && c.mRoutine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
