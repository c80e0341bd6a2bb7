// Stand-in for the Unity engine: UnityEngine.UI controls (Slider, Toggle, ToggleGroup, Scrollbar, Button): values plus listeners that fire on change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		/// <summary>
		/// These are plain fields, so changing minValue or maxValue leaves value unclamped, while
		/// Unity's Slider re-clamps value on such a change.
		/// </summary>
		public float minValue;
		public float maxValue = 1f;
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
				if (m_Value == v) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] float m_Value;
		[SerializeField] int m_NumberOfSteps;
		[SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public int numberOfSteps { get { return m_NumberOfSteps; } set { float old = this.value; m_NumberOfSteps = value; Changed(old); } }
		// Like Unity: with two or more steps the value snaps to the nearest step.
		public float value
		{
			get { return m_NumberOfSteps > 1 ? Mathf.Round(m_Value * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1) : m_Value; }
			set { float old = this.value; m_Value = Mathf.Clamp01(value); Changed(old); }
		}
		void Changed(float old) { if (value != old) m_OnValueChanged.Invoke(value); }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn = true;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
		public ToggleGroup group;

		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		// Like Unity: turning one toggle of a group on turns the others off first.
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				// allowSwitchOff is never read, so the last toggle that is on in a group can
				// always be turned off; Unity refuses that when allowSwitchOff is false.
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (value && group != null)
					foreach (Toggle t in Object.FindObjectsOfType<Toggle>())
						if (t != this && t.group == group) t.isOn = false;
				m_OnValueChanged.Invoke(value);
			}
		}
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;
	}
}
