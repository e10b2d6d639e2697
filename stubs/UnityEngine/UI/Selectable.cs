// Stands in for Unity's UI module (UnityEngine.UI): what the controls share.
namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;
		public float colorMultiplier;
		public float fadeDuration;

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock c;
				c.normalColor = new Color(1f, 1f, 1f, 1f);
				c.highlightedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f);
				c.pressedColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f);
				c.disabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f);
				c.colorMultiplier = 1f;
				c.fadeDuration = 0.1f;
				return c;
			}
		}
	}

	public class Selectable : MonoBehaviour
	{
		[SerializeField]
		bool m_Interactable = true;
		[SerializeField]
		ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField]
		Graphic m_TargetGraphic;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public ColorBlock colors
		{
			get { return m_Colors; }
			set { m_Colors = value; }
		}

		// A control made in the editor tints the Graphic on its own object; one made without is given an Image.
		public Image image
		{
			get
			{
				if (m_TargetGraphic == null)
					m_TargetGraphic = GetComponent<Graphic>();
				if (m_TargetGraphic == null)
					m_TargetGraphic = gameObject.AddComponent<Image>();
				return m_TargetGraphic as Image;
			}
			set { m_TargetGraphic = value; }
		}
	}
}
