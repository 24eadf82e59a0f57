// Stand-in for Unity's UI package, not its code: texts, images and sliders that keep their state.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public override string ToString() { return "Text \"" + text + "\" " + color; }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public override string ToString() { return "Image " + (enabled ? "" : "hidden ") + (sprite != null ? sprite.name + " " : "") + color; }
	}

	public class Slider : Behaviour
	{
		public float value;
		public override string ToString() { return "Slider " + value; }
	}
}
