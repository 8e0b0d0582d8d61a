// Stand-in for Unity's UI (UnityEngine.UI), which is not rebuilt here: the fields the scripts set.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
	}

	public class Slider : Component
	{
		/// <summary>
		/// Unlike Unity's Slider, setting this neither clamps to a range nor raises onValueChanged.
		/// </summary>
		public float value;
	}

	public class Image : Component
	{
		public Color color = new Color(1f, 1f, 1f);
		public Sprite sprite;
	}
}
