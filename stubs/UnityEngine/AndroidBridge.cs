// Stand-in for the engine's Android bridge: AndroidJavaObject and AndroidJavaClass reach the C#
// classes in Device.cs that stand for the Java classes they name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class JavaClassAttribute : Attribute
	{
		public string Name;
		public JavaClassAttribute(string name) { Name = name; }
	}

	public class AndroidJavaObject : IDisposable
	{
		static Dictionary<string, Type> sClasses;
		static readonly List<object> sHandles = new List<object>();
		internal object mTarget;
		internal Type mClass;

		static Type FindClass(string name)
		{
			if (sClasses == null)
				sClasses = typeof(AndroidJavaObject).Assembly.GetTypes()
					.Where(t => t.GetCustomAttribute<JavaClassAttribute>() != null)
					.ToDictionary(t => t.GetCustomAttribute<JavaClassAttribute>().Name);
			if (!sClasses.TryGetValue(name, out Type t))
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
			return t;
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			mClass = FindClass(className);
			try { mTarget = Activator.CreateInstance(mClass, Unwrap(args)); }
			catch (MissingMethodException) { throw new AndroidJavaException("java.lang.NoSuchMethodError: no public constructor of " + className); }
		}

		internal AndroidJavaObject(Type javaClass, object target)
		{
			mClass = javaClass;
			mTarget = target;
		}

		internal static AndroidJavaObject ClassOnly(string className) { return new AndroidJavaObject(FindClass(className), null); }

		static object[] Unwrap(object[] args) { return args.Select(a => a is AndroidJavaObject o ? o.mTarget : a).ToArray(); }

		static T Wrap<T>(object result)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return result == null ? default(T) : (T)(object)new AndroidJavaObject(result.GetType(), result);
			return result == null ? default(T) : (T)result;
		}

		object Invoke(string method, object[] args)
		{
			if (mClass == null) throw new AndroidJavaException("java.lang.NullPointerException: " + method);
			// Methods are picked here by name and argument count alone, and the first match wins
			// among overloads, whereas Unity builds a JNI signature from the argument types.
			MethodInfo m = mClass.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + mClass.Name + "." + method);
			try { return m.Invoke(m.IsStatic ? null : mTarget, Unwrap(args)); }
			catch (TargetInvocationException e) when (e.InnerException is AndroidJavaException) { throw e.InnerException; }
			catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}

		object Field(string field)
		{
			FieldInfo f = mClass?.GetField(field, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			if (f == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field);
			return f.GetValue(f.IsStatic ? null : mTarget);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }
		public T Get<T>(string fieldName) { return Wrap<T>(Field(fieldName)); }
		public T GetStatic<T>(string fieldName) { return Wrap<T>(Field(fieldName)); }

		/// <summary>A reference number for the Java object: zero for a null result.</summary>
		public IntPtr GetRawObject()
		{
			if (mTarget == null) return IntPtr.Zero;
			sHandles.Add(mTarget);
			return new IntPtr(sHandles.Count);
		}

		internal static object FromRaw(IntPtr raw) { return raw == IntPtr.Zero ? null : sHandles[raw.ToInt32() - 1]; }

		/// <summary>
		/// Dispose does nothing in this stub, while in Unity it releases the Java reference the
		/// object holds.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(ClassOnly(className).mClass, null) { }
	}

	public class AndroidJavaProxy
	{
		/// <summary>
		/// The interface name is ignored here, whereas Unity looks up that Java interface for the
		/// proxy.
		/// </summary>
		public AndroidJavaProxy(string javaInterface) { }

		/// <summary>What the Java side calls: the method of that name, with those arguments.</summary>
		public virtual object Invoke(string methodName, params object[] args)
		{
			MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length
					&& x.GetParameters().Select(p => p.ParameterType).Zip(args, (p, a) => a == null || p.IsInstanceOfType(a)).All(ok => ok));
			if (m == null) throw new AndroidJavaException("No such proxy method: " + methodName);
			try { return m.Invoke(this, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
	}

	public static class AndroidJNIHelper
	{
		public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array) { return (ArrayType)AndroidJavaObject.FromRaw(array); }
	}
}
