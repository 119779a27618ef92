// Stand-in for Unity's UI: events, pointer handlers and the uGUI components the game uses, with
// Unity's rules for Toggle groups. Nothing is drawn; Player.Screen prints what is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> mCalls = new List<Delegate>();

        /// <summary>
        /// A listener whose target is in the copied tree is pointed at the target's copy.
        /// </summary>
        internal UnityEventBase Copy(Dictionary<object, object> copies)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.mCalls = mCalls.Select(call => call.Target != null && copies.TryGetValue(call.Target, out var target) ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            mCalls.Add(call);
        }

        public void Invoke()
        {
            mCalls.ToList().ForEach(call => ((UnityAction)call)());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            mCalls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            mCalls.ToList().ForEach(call => ((UnityAction<T0>)call)(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
    }

    public class Selectable : UIBehaviour
    {
        /// <summary>
        /// Gives keyboard focus only; a Toggle is not turned on by it.
        /// </summary>
        public void Select()
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// A group with allowSwitchOff false: one of its toggles stays on.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
    }

    public class Toggle : Selectable
    {
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool mIsOn;

        /// <summary>
        /// A new value notifies the listeners; turning one on first turns the others in its group
        /// off, each notified.
        /// </summary>
        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn == value)
                {
                    return;
                }
                mIsOn = value;
                if (value && group != null)
                {
                    foreach (var other in group.GetComponentsInChildren<Toggle>())
                    {
                        if (other != this && other.group == group)
                        {
                            other.isOn = false;
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Clicking the toggle that is on in a group leaves it on and still notifies true.
        /// </summary>
        internal void Click()
        {
            if (mIsOn && group != null)
            {
                onValueChanged.Invoke(true);
            }
            else
            {
                isOn = !mIsOn;
            }
        }
    }

    public class Slider : Selectable
    {
        float mValue;

        public float value
        {
            get { return mValue; }
            set { mValue = Math.Max(0, Math.Min(1, value)); }
        }
    }

    public class GridLayoutGroup : UIBehaviour
    {
    }
}

namespace UnityEngine.UIElements
{
    public class ScrollView
    {
    }
}
