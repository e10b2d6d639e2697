// Stands in for Unity's UI module (UnityEngine.UI): an image showing a sprite.
using System;

namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField]
		float m_FillAmount = 1f;

		public Sprite sprite;

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Math.Clamp(value, 0f, 1f); }
		}
	}
}
