// Stands in for SimpleJSON's JSON: Parse reads JSON text into a JSONNode tree.
namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return JSONNode.Parse(text);
		}
	}
}
