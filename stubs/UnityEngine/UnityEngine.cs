// Stand-in for the Unity engine, not Unity itself: only the members MainMenu calls,
// driven by a host program that fills children, sets joystick state and runs frames.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component
    {
        public List<Component> children = new List<Component>();

        /// <summary>
        /// Ignores includeInactive, unlike Unity, where false skips inactive children.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive) where T : class
        {
            if (this is T self) return self;
            foreach (var child in children)
                if (child.GetComponentInChildren<T>(includeInactive) is T found) return found;
            return null;
        }
    }

    public class MonoBehaviour : Component
    {
        // each running routine, with the time at which it resumes
        private readonly Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();
        private float time;

        public void StartCoroutine(IEnumerator routine) => Resume(routine);

        public void StopAllCoroutines() => routines.Clear();

        public void RunFrame(float deltaTime)
        {
            time += deltaTime;
            foreach (var routine in new List<IEnumerator>(routines.Keys))
                if (routines.TryGetValue(routine, out var resumeAt) && resumeAt <= time) Resume(routine);
        }

        private void Resume(IEnumerator routine)
        {
            routines.Remove(routine);
            if (routine.MoveNext())
                routines[routine] = time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public class WaitForSeconds(float seconds)
    {
        public readonly float seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public static class Input
    {
        public static string[] joystickNames = [];
        public static HashSet<string> pressedButtons = new HashSet<string>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static string[] GetJoystickNames() => joystickNames;
        /// <summary>
        /// Undefined names give false or zero here, unlike Unity, which throws.
        /// </summary>
        public static bool GetButton(string buttonName) => pressedButtons.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Application
    {
        public static bool isQuitting;
        /// <summary>
        /// Only sets a flag here; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => isQuitting = true;
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Button : Component
    {
        public static Button selected;
        public bool interactable = true;
        public void Select() => selected = this;
    }
}
