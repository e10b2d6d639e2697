// Stands in for Unity's UI module (UnityEngine.UI): an on/off toggle.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField]
		bool m_IsOn;
		ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				// No toggle group or checkmark fade, unlike Unity's setter.
				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}
}
