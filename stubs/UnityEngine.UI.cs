// Stand-in for Unity's UI (UnityEngine.UI), not Unity itself: only what the scripts and the start
// use. Nothing is drawn; a sprite is a name.
using System;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public struct SpriteState
	{
		public Sprite disabledSprite;
	}

	public class Button : Component
	{
		public SpriteState spriteState;
	}

	public class Slider : Component
	{
		float current;
		public Action<float> onValueChanged;

		// As in Unity, a change of value calls the listeners.
		public float value
		{
			get { return current; }
			set {
				if (current == value) return;
				current = value;
				onValueChanged?.Invoke (value);
			}
		}
	}
}
