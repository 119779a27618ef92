// Stand-in for Unity's player loop and scene loading, with the host's own entry points that the
// example and the tests use: start afresh, run player time, click an object, print the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.SceneManagement
{
    public static class Player
    {
        /// <summary>
        /// Player time advances in frames of this many seconds; nothing waits for the wall clock.
        /// </summary>
        public const float DeltaTime = 0.02f;

        internal static List<GameObject> mRoots = new List<GameObject>();
        static List<MonoBehaviour> mBehaviours = new List<MonoBehaviour>();
        static List<Tuple<double, Action>> mTimers = new List<Tuple<double, Action>>();
        static List<Func<float, bool>> mTickers = new List<Func<float, bool>>();
        static List<GameObject> mDestroyQueue = new List<GameObject>();
        static Dictionary<Tuple<Type, string>, MethodInfo> mMethods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static double mTime;

        /// <summary>
        /// True once Application.Quit has been called; the player loop then stops.
        /// </summary>
        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// Drops the old scene and starts afresh, with PlayerPrefs read from the given folder (null
        /// for the default beside the program) and Random seeded as given (null for the clock).
        /// </summary>
        public static void NewScene(string persistentDataPath, int? seed)
        {
            mRoots.Clear();
            mBehaviours.Clear();
            mTimers.Clear();
            mTickers.Clear();
            mDestroyQueue.Clear();
            mTime = 0;
            HasQuit = false;
            Application.mPersistentDataPath = persistentDataPath;
            PlayerPrefs.mFile = null;
            Random.mRandom = seed == null ? new System.Random() : new System.Random(seed.Value);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / DeltaTime); i > 0 && !HasQuit; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start for what is newly shown, Update, due Invokes and coroutines, tweens, and
        /// last the objects destroyed during the frame.
        /// </summary>
        public static void Frame()
        {
            mTime += DeltaTime;
            for (int i = 0; i < mBehaviours.Count; i++)
            {
                var behaviour = mBehaviours[i];
                if (!behaviour.mStarted && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.mStarted = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in mBehaviours.ToList())
            {
                if (behaviour.mStarted && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            var due = mTimers.Where(timer => timer.Item1 <= mTime + 1e-4).OrderBy(timer => timer.Item1).ToList();
            mTimers.RemoveAll(due.Contains);
            due.ForEach(timer => Safely(timer.Item2));
            foreach (var ticker in mTickers.ToList())
            {
                Safely(() =>
                {
                    if (!ticker(DeltaTime))
                    {
                        mTickers.Remove(ticker);
                    }
                });
            }
            foreach (var gameObject in mDestroyQueue)
            {
                gameObject.transform.SetParent(null);
                mRoots.Remove(gameObject);
                MarkDestroyed(gameObject);
            }
            mDestroyQueue.Clear();
        }

        /// <summary>
        /// Finds an object by its name path from the scene root, e.g. "Canvas/GamePanel"; "name#2"
        /// is the second child of that name.
        /// </summary>
        public static GameObject Find(string path)
        {
            IEnumerable<GameObject> candidates = mRoots;
            GameObject found = null;
            foreach (var segment in path.Split('/'))
            {
                var parts = segment.Split('#');
                int number = 1;
                if (parts.Length > 1)
                {
                    int.TryParse(parts[1], out number);
                }
                found = candidates.Where(candidate => candidate.name == parts[0]).Skip(number - 1).FirstOrDefault();
                if (found == null)
                {
                    return null;
                }
                candidates = found.transform.mChildren.Select(child => child.gameObject);
            }
            return found;
        }

        /// <summary>
        /// The host's input: pointer down and up, then the Toggle or Button. Returns an error, and
        /// changes nothing, when the object isn't there or isn't shown.
        /// </summary>
        public static string Click(string path)
        {
            var target = Find(path);
            if (target == null || !target.activeInHierarchy)
            {
                return (target == null ? "no such object: " : "not shown: ") + path;
            }
            Safely(() =>
            {
                var pointer = new PointerEventData();
                foreach (var handler in target.GetComponents<IPointerDownHandler>())
                {
                    handler.OnPointerDown(pointer);
                }
                foreach (var handler in target.GetComponents<IPointerUpHandler>())
                {
                    handler.OnPointerUp(pointer);
                }
                var toggle = target.GetComponent<Toggle>();
                if (toggle != null)
                {
                    toggle.Click();
                }
                else
                {
                    target.GetComponent<Button>()?.onClick.Invoke();
                }
            });
            return null;
        }

        /// <summary>
        /// Every object that is shown, one indented line each: its name, its text as rendered, a
        /// slider's value, a toggle's state, and * where it can be clicked.
        /// </summary>
        public static string Screen()
        {
            var screen = new StringBuilder();
            foreach (var root in mRoots.ToList())
            {
                Print(root, mRoots, 0, screen);
            }
            return screen.ToString();
        }

        static void Print(GameObject shown, IEnumerable<GameObject> siblings, int depth, StringBuilder screen)
        {
            if (!shown.activeInHierarchy)
            {
                return;
            }
            screen.Append(' ', depth * 2).Append(shown.name);
            int number = siblings.TakeWhile(sibling => sibling != shown).Count(sibling => sibling.name == shown.name) + 1;
            if (number > 1)
            {
                screen.Append('#').Append(number);
            }
            var text = shown.GetComponent<Text>();
            if (text != null && text.text != "")
            {
                screen.Append(" \"").Append(Regex.Replace(text.text, "</?(color|b|i|size)(=[^>]*)?>", "")).Append('"');
            }
            var slider = shown.GetComponent<Slider>();
            if (slider != null)
            {
                screen.Append(" [").Append(slider.value.ToString("0.####", CultureInfo.InvariantCulture)).Append(']');
            }
            var toggle = shown.GetComponent<Toggle>();
            if (toggle != null)
            {
                screen.Append(toggle.isOn ? " [on]" : " [off]");
            }
            if (toggle != null || shown.GetComponent<Button>() != null || shown.GetComponent<IPointerDownHandler>() != null)
            {
                screen.Append(" *");
            }
            screen.AppendLine();
            var children = shown.transform.mChildren.Select(child => child.gameObject).ToList();
            children.ForEach(child => Print(child, children, depth + 1, screen));
        }

        internal static void Wake(GameObject woken)
        {
            if (!woken.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in woken.GetComponents<MonoBehaviour>())
            {
                if (!behaviour.mAwoken && woken.activeInHierarchy)
                {
                    Awake(behaviour);
                }
            }
            foreach (Transform child in woken.transform)
            {
                Wake(child.gameObject);
            }
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            behaviour.mAwoken = true;
            mBehaviours.Add(behaviour);
            Call(behaviour, "Awake");
        }

        /// <summary>
        /// Calls a method of any access level, declared on the component's class or a base class.
        /// </summary>
        internal static void Call(Component target, string methodName)
        {
            var key = Tuple.Create(target.GetType(), methodName);
            if (!mMethods.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                mMethods[key] = method;
            }
            if (method != null && !target.gameObject.mDestroyed)
            {
                Safely(() => method.Invoke(target, null));
            }
        }

        /// <summary>
        /// As in Unity, an exception in the game's code is logged and the player goes on.
        /// </summary>
        static void Safely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }

        internal static void After(float seconds, Action action)
        {
            mTimers.Add(Tuple.Create(mTime + seconds, action));
        }

        /// <summary>
        /// Called each frame with the frame's time until it returns false.
        /// </summary>
        internal static void AddTicker(Func<float, bool> ticker)
        {
            mTickers.Add(ticker);
        }

        internal static void Destroy(GameObject destroyed)
        {
            mDestroyQueue.Add(destroyed);
        }

        static void MarkDestroyed(GameObject destroyed)
        {
            destroyed.mDestroyed = true;
            mBehaviours.RemoveAll(behaviour => behaviour.gameObject == destroyed);
            foreach (Transform child in destroyed.transform)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>
        /// Copies the tree, then the components' public fields and the engine's own state, with
        /// every reference into the tree pointing at its copy; the copy wakes if it is active.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            var copies = new Dictionary<object, object>();
            var copy = CopyTree(original, copies);
            foreach (var pair in copies.Where(pair => pair.Key is Component && !(pair.Key is Transform)).ToList())
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || type.Assembly == typeof(Player).Assembly)
                        {
                            var value = field.GetValue(pair.Key);
                            var unityEvent = value as UnityEventBase;
                            field.SetValue(pair.Value, unityEvent != null ? unityEvent.Copy(copies) : value != null && copies.TryGetValue(value, out var inTree) ? inTree : value);
                        }
                    }
                }
            }
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> copies)
        {
            var copy = new GameObject(original.name) { mActive = original.mActive };
            var from = (RectTransform)original.transform;
            var to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            copies[original] = copy;
            copies[from] = to;
            foreach (var component in original.mComponents.Where(component => component != from))
            {
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in from)
            {
                CopyTree(child.gameObject, copies).transform.SetParent(to);
            }
            return copy;
        }
    }
}
