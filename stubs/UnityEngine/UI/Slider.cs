// Stand-in for Unity UI's Slider: a value kept between minValue and maxValue, reported through onValueChanged; a drag sets it from the pointer's place along the slider's rect (screen pixels are world units on an overlay canvas).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();
        public float minValue = 0f;
        public float maxValue = 1f;
        public bool wholeNumbers;

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public virtual float value { get { return m_Value; } set { Set(value, true); } }
        public float normalizedValue { get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, m_Value); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }

        protected virtual void Set(float input, bool sendCallback)
        {
            var v = Mathf.Clamp(wholeNumbers ? Mathf.Round(input) : input, minValue, maxValue);
            if (v == m_Value) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            var rt = transform as RectTransform;
            if (!IsActive() || !interactable || eventData.button != PointerEventData.InputButton.Left || rt == null || rt.rect.width <= 0f) return;
            var local = rt.InverseTransformPoint(eventData.position);
            normalizedValue = Mathf.Clamp01((local.x - rt.rect.x) / rt.rect.width);
        }
    }
}
