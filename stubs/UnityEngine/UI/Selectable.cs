// Stand-in for the Unity engine: UnityEngine.UI controls (Selectable, Button, Slider, Toggle, ToggleGroup, Scrollbar): values plus listeners that fire on change or click.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public virtual bool IsInteractable() { return interactable; }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		// Stand-in's own: a click as the event system would deliver it.
		public void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }
		public float value { get { return m_Value; } set { Set(value, true); } }
		public float normalizedValue
		{
			get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value); }
			set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		}
		public void SetValueWithoutNotify(float v) { Set(v, false); }

		void Set(float v, bool notify)
		{
			v = Mathf.Clamp(v, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (notify) m_OnValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] float m_Value;
		[SerializeField] float m_Size = 0.2f;
		[SerializeField] int m_NumberOfSteps;
		[SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
		public int numberOfSteps { get { return m_NumberOfSteps; } set { m_NumberOfSteps = value; Set(m_Value, true); } }
		public float value
		{
			get { return m_NumberOfSteps > 1 ? Mathf.Round(m_Value * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1) : m_Value; }
			set { Set(value, true); }
		}
		public void SetValueWithoutNotify(float v) { Set(v, false); }

		void Set(float v, bool notify)
		{
			float old = value;
			m_Value = Mathf.Clamp01(v);
			if (notify && value != old) m_OnValueChanged.Invoke(value);
		}
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn = true;
		[SerializeField] ToggleGroup m_Group;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this); }
			}
		}
		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
		public void SetIsOnWithoutNotify(bool v) { Set(v, false); }

		internal void Set(bool v, bool notify)
		{
			if (m_IsOn == v) return;
			if (!v && m_Group != null && m_Group.isActiveAndEnabled && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) return;
			m_IsOn = v;
			if (v && m_Group != null) m_Group.NotifyToggleOn(this, notify);
			if (notify) m_OnValueChanged.Invoke(v);
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		readonly List<Toggle> m_Toggles = new List<Toggle>();

		public void RegisterToggle(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
		public void UnregisterToggle(Toggle t) { m_Toggles.Remove(t); }
		public void NotifyToggleOn(Toggle t, bool sendCallback = true)
		{
			foreach (Toggle o in m_Toggles.ToArray())
				if (o != t && o.isOn) { bool keep = allowSwitchOff; allowSwitchOff = true; o.Set(false, sendCallback); allowSwitchOff = keep; }
		}
		internal bool AnyOtherOn(Toggle t) { foreach (Toggle o in m_Toggles) if (o != t && o.isOn) return true; return false; }
		public bool AnyTogglesOn() { foreach (Toggle o in m_Toggles) if (o.isOn) return true; return false; }
		public IEnumerable<Toggle> ActiveToggles() { foreach (Toggle o in m_Toggles) if (o.isOn) yield return o; }
		public void SetAllTogglesOff(bool sendCallback = true)
		{
			bool keep = allowSwitchOff;
			allowSwitchOff = true;
			foreach (Toggle o in m_Toggles.ToArray()) o.Set(false, sendCallback);
			allowSwitchOff = keep;
		}
	}
}
