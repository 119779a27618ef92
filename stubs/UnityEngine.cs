// Stand-in for the Unity engine's object model: GameObject, Component, Transform and
// MonoBehaviour, with only the members the game calls. The player loop that drives them is in
// Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// The object leaves its parent at the end of the frame and gets no more calls.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Player.Destroy((GameObject)obj);
        }

        /// <summary>
        /// A deep copy of a GameObject whose references into the copied tree point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Player.Copy((GameObject)(Object)original);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mDestroyed;

        /// <summary>
        /// A new object stands at the scene root, active. Every transform is a RectTransform, as
        /// in a UI scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new RectTransform());
            Player.mRoots.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf
        {
            get { return mActive; }
        }

        public bool activeInHierarchy
        {
            get { return mActive && !mDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            mActive = value;
            if (value)
            {
                Player.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Player.Awake(behaviour);
            }
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.mGameObject = this;
            mComponents.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return mComponents.OfType<T>().FirstOrDefault();
        }

        internal IEnumerable<T> GetComponents<T>()
        {
            return mComponents.OfType<T>().ToList();
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwoken;
        internal bool mStarted;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object's components and those of its active descendants.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(mGameObject.GetComponents<T>());
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    found.AddRange(child.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.mChildren.Remove(this);
            Player.mRoots.Remove(gameObject);
            parent = newParent;
            if (newParent == null)
            {
                Player.mRoots.Add(gameObject);
            }
            else
            {
                newParent.mChildren.Add(this);
            }
        }

        /// <summary>
        /// Finds a descendant by a name path such as "a/b", active or not.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (var name in path.Split('/'))
            {
                found = found?.mChildren.FirstOrDefault(child => child.gameObject.name == name);
            }
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        int mStopCount;

        /// <summary>
        /// Calls the named method after that much player time, even if this object is hidden by
        /// then.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Player.After(time, () => Player.Call(this, methodName));
        }

        /// <summary>
        /// Runs the routine up to its first yield now, then one step a frame, or after the time
        /// of a WaitForSeconds. It ends when this object is hidden or StopAllCoroutines is called.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Step(routine, mStopCount);
        }

        void Step(IEnumerator routine, int stopCount)
        {
            if (stopCount != mStopCount || !gameObject.activeInHierarchy || !routine.MoveNext())
            {
                return;
            }
            var wait = routine.Current as WaitForSeconds;
            Player.After(wait == null ? 0 : wait.mSeconds, () => Step(routine, stopCount));
        }

        public void StopAllCoroutines()
        {
            mStopCount++;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
