// Stands in for Unity's UI module (UnityEngine.UI): a slider over a range.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		float m_MinValue;
		[SerializeField]
		float m_MaxValue = 1f;
		[SerializeField]
		bool m_WholeNumbers;
		[SerializeField]
		float m_Value;
		SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				if (m_MinValue == value)
					return;
				m_MinValue = value;
				Set(m_Value);
			}
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				if (m_MaxValue == value)
					return;
				m_MaxValue = value;
				Set(m_Value);
			}
		}

		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set
			{
				if (m_WholeNumbers == value)
					return;
				m_WholeNumbers = value;
				Set(m_Value);
			}
		}

		public float value
		{
			get { return m_WholeNumbers ? MathF.Round(m_Value) : m_Value; }
			set { Set(value); }
		}

		void Set(float input)
		{
			float newValue = input;
			if (newValue < m_MinValue)
				newValue = m_MinValue;
			else if (newValue > m_MaxValue)
				newValue = m_MaxValue;
			if (m_WholeNumbers)
				newValue = MathF.Round(newValue);
			if (m_Value == newValue)
				return;
			// Moves no fill or handle here, unlike Unity, whose Set also refreshes the slider's
			// visuals before the callback.
			m_Value = newValue;
			onValueChanged.Invoke(newValue);
		}
	}
}
