// Stand-in for the Unity engine (UnityEngine): the player loop that the host drives, the engine's
// calls by name, coroutines, 2D trigger contacts and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int wakeFrame;
            public double wakeTime;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> s_toDestroy = new List<GameObject>();
        static readonly List<Routine> s_routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();
        static double s_time, s_fixedTime;
        static int s_frame;

        // Set by Application.Quit: the host's frame loop ends.
        public static bool quitRequested { get; internal set; }

        // Drops the whole scene and its time, so that a new one can be built.
        public static void Reset()
        {
            objects.Clear();
            s_toDestroy.Clear();
            s_routines.Clear();
            s_touching.Clear();
            s_time = s_fixedTime = 0;
            s_frame = 0;
            Time.time = 0;
            quitRequested = false;
            Input.Reset();
        }

        // One frame of dt seconds: Start, the fixed steps with their trigger checks, Update,
        // coroutines, then the destroyed objects leave, as do those destroyed between frames
        // before it begins.
        public static void Frame(float dt)
        {
            RemoveDestroyed();
            s_frame++;
            Input.NextFrame();
            s_time += dt;
            Time.time = (float)s_time;
            // Time.smoothDeltaTime is just dt here, not smoothed as in Unity. deltaTime also stays
            // dt during FixedUpdate, where Unity gives fixedDeltaTime.
            Time.deltaTime = Time.smoothDeltaTime = dt;
            Each(null);
            while (s_fixedTime + Time.fixedDeltaTime <= s_time + 1e-6)
            {
                s_fixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate");
                CheckTriggers();
            }
            Each("Update");
            foreach (Routine r in s_routines.ToArray())
            {
                if (s_routines.Contains(r) && s_frame >= r.wakeFrame && s_time + 1e-6 >= r.wakeTime && !Advance(r))
                    s_routines.Remove(r);
            }
            RemoveDestroyed();
        }

        static void RemoveDestroyed()
        {
            foreach (GameObject go in s_toDestroy.ToArray()) Remove(go);
            s_toDestroy.Clear();
            StopInactiveCoroutines();
        }

        static void Each(string method)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!go.activeInHierarchy || go.isDestroyed) continue;
                    if (!c.started)
                    {
                        c.started = true;
                        Call(c, "Start", null);
                    }
                    if (method != null) Call(c, method, null);
                }
            }
        }

        // Calls the method of that name, public or not, of the component or its base classes, with
        // no parameter or one; a routine that it returns runs as a coroutine.
        internal static bool Call(Component c, string name, object arg)
        {
            var key = (c.GetType(), name);
            MethodInfo method;
            if (!s_methods.TryGetValue(key, out method))
            {
                for (Type t = c.GetType(); method == null && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1) method = m;
                    }
                }
                s_methods[key] = method;
            }
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { arg };
            // With DoNotWrapExceptions a script's exception leaves Frame and stops the rest of it,
            // where Unity logs the exception and goes on running the other scripts.
            IEnumerator routine = method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
            if (routine != null) ((MonoBehaviour)c).StartCoroutine(routine);
            return true;
        }

        // Awake for each component not yet awake, once the object is active in the hierarchy.
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken) continue;
                c.awoken = true;
                Call(c, "Awake", null);
            }
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, map);
            clone.transform.localPosition = original.transform.position;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is GameObject) ((GameObject)pair.Value).activeSelf = ((GameObject)pair.Key).activeSelf;
            }
            Wake(clone);
            return clone;
        }

        // Built inactive, so that nothing wakes before the fields are copied.
        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            Transform from = original.transform;
            GameObject clone = new GameObject(original.name, from is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone.activeSelf = false;
            clone.tag = original.tag;
            map[original] = clone;
            map[from] = clone.transform;
            clone.transform.localPosition = from.localPosition;
            clone.transform.localRotation = from.localRotation;
            clone.transform.localScale = from.localScale;
            if (from is RectTransform) ((RectTransform)clone.transform).sizeDelta = ((RectTransform)from).sizeDelta;
            foreach (Component c in original.components)
            {
                if (!(c is Transform)) map[c] = clone.AddComponent(c.GetType());
            }
            foreach (Transform child in from)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.parent = clone.transform;
                childClone.transform.localPosition = child.localPosition;
            }
            return clone;
        }

        // The game's scripts give their public fields; the engine's components all their own. A
        // reference into the original's hierarchy points at its clone.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Component).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
                    | (engineType ? BindingFlags.NonPublic : 0);
                // Only public fields of the game's scripts are copied. A private field marked
                // SerializeField keeps its default in the clone, unlike Unity's Instantiate, and
                // an array or list is shared with the original rather than copied.
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    object value = field.GetValue(from);
                    Object target;
                    if (value is Object && map.TryGetValue((Object)value, out target)) value = target;
                    field.SetValue(to, value);
                }
            }
        }

        internal static void Destroy(GameObject go)
        {
            s_toDestroy.Add(go);
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform) Remove(child.gameObject);
            go.isDestroyed = true;
            go.transform.parent = null;
            objects.Remove(go);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return;
            }
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) s_routines.Add(r);
        }

        // Runs the routine to its next yield: a null yield goes on next frame, WaitForSeconds once
        // that much game time has passed.
        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.wakeFrame = s_frame + 1;
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.wakeTime = wait == null ? 0 : s_time + wait.seconds;
            return true;
        }

        internal static void StopInactiveCoroutines()
        {
            s_routines.RemoveAll(r => r.owner.gameObject.isDestroyed || !r.owner.gameObject.activeInHierarchy);
        }

        // After a fixed step: each pair of active circles, at least one with a Rigidbody2D, that
        // overlaps now and did not on the step before, gets OnTriggerEnter2D on both objects.
        static void CheckTriggers()
        {
            var circles = new List<(CircleCollider2D circle, Vector3 centre, float radius, bool body)>();
            foreach (GameObject go in objects)
            {
                CircleCollider2D circle = go.GetComponent<CircleCollider2D>();
                if (circle == null || !go.activeInHierarchy) continue;
                Vector3 scale = go.transform.lossyScale;
                circles.Add((circle, go.transform.position, circle.radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)),
                    go.GetComponent<Rigidbody2D>() != null));
            }
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < circles.Count; i++)
            {
                for (int j = i + 1; j < circles.Count; j++)
                {
                    var a = circles[i];
                    var b = circles[j];
                    float dx = a.centre.x - b.centre.x, dy = a.centre.y - b.centre.y, r = a.radius + b.radius;
                    // Any overlap of two circles, at least one of them with a body, counts as a
                    // trigger contact, and only circles are tested. Unity sends OnTriggerEnter2D
                    // only when one of the colliders is a trigger.
                    if ((!a.body && !b.body) || dx * dx + dy * dy >= r * r) continue;
                    touching.Add((a.circle, b.circle));
                    if (!s_touching.Contains((a.circle, b.circle))) entered.Add((a.circle, b.circle));
                }
            }
            s_touching = touching;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            if (!self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.components.ToArray()) Call(c, "OnTriggerEnter2D", other);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
