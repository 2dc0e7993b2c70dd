// Stands in for UnityEngine.Events, UnityEngine.UI (Button, Slider, Image) and TextMeshPro's TextMeshProUGUI.
// Not Unity: UI elements keep their values; the host clicks buttons and moves sliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        protected List<Delegate> calls = new List<Delegate>();
        /// <summary>
        /// Unity's RemoveAllListeners clears only listeners added from code and keeps those set in
        /// the Inspector; this stub has no Inspector listeners, so it clears all of them.
        /// </summary>
        public void RemoveAllListeners() => calls.Clear();

        /// <summary>A copy whose listeners went through map (used when an object is instantiated).</summary>
        internal UnityEventBase Copy(Func<Delegate, Delegate> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            e.calls = calls.Select(map).ToList();
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction a in calls.ToList()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in calls.ToList()) a(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// These are plain fields, so changing minValue or maxValue does not re-clamp the current
        /// value, while Unity's Slider re-applies its value when a limit changes.
        /// </summary>
        public float minValue = 0, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
