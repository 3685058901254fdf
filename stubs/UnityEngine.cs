// Stand-in for the Unity engine, which does not run here: only the members that src/ and example/
// call, each doing what Unity does with it. The host (example/ or a test) moves the clock.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Set by DontDestroyOnLoad; there are no scene loads here, so the mark is all it does.
        public bool keptAcrossSceneLoads;

        public virtual string name { get; set; }

        public static void DontDestroyOnLoad(Object target)
        {
            target.keptAcrossSceneLoads = true;
        }

        public static implicit operator bool(Object exists)
        {
            return exists is not null;
        }
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> live = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            live.Add(this);
        }

        public static GameObject Find(string name)
        {
            return live.Find(gameObject => gameObject.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                component.Receive(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        // Calls this component's method of that name, public or not, as SendMessage and Invoke do.
        internal void Receive(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            Time.Schedule(time, () => Receive(methodName, null));
        }
    }

    public static class Time
    {
        static float now;
        static readonly List<(float due, Action run)> invokes = new List<(float due, Action run)>();

        internal static void Schedule(float delay, Action run)
        {
            invokes.Add((now + delay, run));
        }

        // The host's part: moves the clock on and runs each Invoke that has come due.
        public static void Advance(float seconds)
        {
            now += seconds;
            foreach ((float due, Action run) invoke in invokes.FindAll(pending => pending.due <= now))
            {
                invokes.Remove(invoke);
                invoke.run();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random draws = new System.Random();

        public static int Range(int min, int max)
        {
            return draws.Next(min, max);
        }
    }

    // Unity's bridge to Java: a Java class name names the C# class of the same full name in stubs/.
    public class AndroidJavaObject : IDisposable
    {
        readonly object instance;
        readonly Type type;

        internal AndroidJavaObject(object instance, Type type)
        {
            this.instance = instance;
            this.type = type;
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(type.GetField(fieldName).GetValue(null));
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            MethodInfo method = type.GetMethod(methodName) ?? throw new MissingMethodException(type.FullName, methodName);
            return Wrap<T>(method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, args, null));
        }

        static T Wrap<T>(object value)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value, value.GetType()) : (T)value;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, Type.GetType(className, true))
        {
        }
    }
}
