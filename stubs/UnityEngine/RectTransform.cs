// Stands in for Unity's RectTransform (UnityEngine core module), the transform of UI objects.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		// Anchors and pivot sit at the centre, so the anchored position is the local position.
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
