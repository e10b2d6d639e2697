// Stands in for Unity's UI module (UnityEngine.UI): a text entry field.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField]
		string m_Text = "";
		OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		public OnChangeEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public string text
		{
			get { return m_Text; }
			// Keeps newlines, unlike Unity's default single-line field, which strips them.
			set
			{
				string newText = value ?? "";
				if (m_Text == newText)
					return;
				m_Text = newText;
				onValueChanged.Invoke(m_Text);
			}
		}
	}
}
