// Stand-in for Unity's UI (UnityEngine.UI): the widgets' state that the scripts read and write;
// nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Image : MonoBehaviour
	{
		public float fillAmount = 1f;
	}

	public class Button : MonoBehaviour
	{
	}

	public class Slider : MonoBehaviour
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		public float minValue;

		public float maxValue = 1f;

		public SliderEvent onValueChanged = new SliderEvent();

		private float current;

		// Clamped to [minValue, maxValue]; a change invokes onValueChanged.
		public float value
		{
			get => current;
			set
			{
				float clamped = Math.Clamp(value, minValue, maxValue);
				if (clamped != current)
				{
					current = clamped;
					onValueChanged.Invoke(clamped);
				}
			}
		}
	}
}
