// Stand-in for the Unity engine: UI widgets, events, pointer handlers, the navigation agent and
// scene management.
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
        // Listeners set up in the scene: a target object and the name of one of its public methods.
        List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();
        protected List<Delegate> calls = new List<Delegate>();

        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            persistent.Add((target, method, argument));
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        protected void InvokePersistent()
        {
            foreach ((Object target, string method, object argument) in persistent.Where(p => p.target))
            {
                target.GetType().GetMethod(method).Invoke(target, System.Reflection.BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
            }
        }

        internal UnityEventBase Copy(Func<Object, Object> copyOf)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>();
            copy.persistent = persistent.Select(p => (copyOf(p.target), p.method, p.argument)).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            calls.Cast<UnityAction>().ToList().ForEach(call => call());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            calls.Cast<UnityAction<T0>>().ToList().ForEach(call => call(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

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
    public class Text : Behaviour
    {
        public string text = "";
        /// <summary>
        /// The default colour here is transparent black, unlike Unity, where text defaults to
        /// white.
        /// </summary>
        public Color color;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// This looks up an Image on the same object in this stub, unlike Unity, where image is the
        /// button's target graphic, which may sit on another object.
        /// </summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                float clamped = Math.Clamp(value, minValue, maxValue);
                if (clamped != current)
                {
                    current = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }

    public class HorizontalLayoutGroup : Behaviour { }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadAtEndOfFrame(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.SceneName };
        }
    }
}
