// Stand-in for the Unity engine's UI components: they hold what is shown, nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Slider : Component
	{
	}
}
