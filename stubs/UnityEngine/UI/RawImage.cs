// Stands in for Unity's UI module (UnityEngine.UI): an image showing a texture.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}
}
