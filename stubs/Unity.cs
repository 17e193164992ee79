// Plain stand-in for the Unity engine, its UI and TextMeshPro; Engine runs the engine's loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public bool activeSelf = true;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Engine.components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        /// <summary>
        /// Only sets the flag: Engine.Frame still calls Update on behaviours of an inactive object,
        /// which Unity would not.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component
    {
        public GameObject gameObject;
        public T GetComponent<T>() => Engine.components.Where(component => component.gameObject == gameObject).OfType<T>().FirstOrDefault();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public record WaitForSeconds(float seconds);

    public class Animator : Component
    {
        /// <summary>
        /// Only prints the name, whereas Unity sets the Animator's trigger parameter.
        /// </summary>
        public void SetTrigger(string name) => Console.WriteLine("Animator trigger: " + name);
    }

    public static class PlayerPrefs
    {
        public static readonly Dictionary<string, string> values = new();
        /// <summary>
        /// Kept in memory only, whereas Unity persists PlayerPrefs across runs.
        /// </summary>
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class TouchScreenKeyboard
    {
        public static bool visible;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Opening link: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Engine
    {
        internal static readonly List<Component> components = new();
        private static readonly Dictionary<IEnumerator, float> waiting = new();
        private static float time;

        public static void Frame(float seconds)
        {
            time += seconds;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.started) Call(behaviour, "Start");
                behaviour.started = true;
                Call(behaviour, "Update");
            }
            foreach (IEnumerator routine in waiting.Keys.Where(routine => time >= waiting[routine]).ToArray())
            {
                Resume(routine);
            }
        }

        public static void Clear()
        {
            components.Clear();
            waiting.Clear();
        }

        internal static void Resume(IEnumerator routine)
        {
            waiting.Remove(routine);
            if (routine.MoveNext()) waiting[routine] = time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        }

        internal static void Call(Component component, string message) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(component, null);
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public ButtonClickedEvent onClick = new();

        public class ButtonClickedEvent
        {
            private Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }

    public class Dropdown : Component
    {
        public List<OptionData> options = new();
        /// <summary>
        /// A plain field: Unity's Dropdown clamps a set value to the options and raises
        /// onValueChanged, which this does not.
        /// </summary>
        public int value;
        public record OptionData(string text);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
