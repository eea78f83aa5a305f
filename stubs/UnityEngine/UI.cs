// Stand-in for Unity's UnityEngine.UI (components hold and pass on their values), written from the project's calls.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform => GetComponent<RectTransform>();

		/// <summary>
		/// Changes nothing, unlike Unity, which fades the rendered alpha over the duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
		}

		public void SetNativeSize()
		{
		}

		public Rect GetPixelAdjustedRect() => rectTransform.rect;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		/// <summary>
		/// Line count times fontSize, ignoring wrapping, line spacing and the font itself, all of
		/// which Unity's text layout takes into account.
		/// </summary>
		public float preferredHeight => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length * fontSize;
	}

	public struct Navigation
	{
		public enum Mode
		{
			None = 0,
			Explicit = 4
		}

		public Mode mode { get; set; }
		public Selectable selectOnUp { get; set; }
		public Selectable selectOnDown { get; set; }
		public Selectable selectOnLeft { get; set; }
		public Selectable selectOnRight { get; set; }
	}

	public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
	{
		public bool interactable { get; set; } = true;
		public Navigation navigation { get; set; }

		/// <summary>
		/// Outside Explicit mode these give null, where Unity's automatic navigation finds the
		/// nearest selectable.
		/// </summary>
		public Selectable FindSelectableOnLeft() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnLeft : null;
		public Selectable FindSelectableOnRight() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnRight : null;
		public Selectable FindSelectableOnUp() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnUp : null;
		public Selectable FindSelectableOnDown() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnDown : null;

		public virtual void Select()
		{
			EventSystem.current?.SetSelectedGameObject(gameObject);
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return clicked; }
			set { clicked = value; }
		}

		public virtual void OnPointerClick(BaseEventData eventData)
		{
			if (IsActive() && interactable)
				onClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		float current;
		SliderEvent changed = new SliderEvent();

		/// <summary>
		/// A new value (a drag, or code setting it) is sent to onValueChanged.
		/// </summary>
		public float value
		{
			get { return current; }
			set
			{
				// No clamping to a range and no whole-number rounding, both of which Unity's
				// Slider applies.
				if (current != value)
				{
					current = value;
					changed.Invoke(value);
				}
			}
		}

		public SliderEvent onValueChanged
		{
			get { return changed; }
			set { changed = value; }
		}
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour
	{
		public bool ignoreLayout { get; set; }
		public float minHeight { get; set; } = -1f;
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public float verticalNormalizedPosition { get; set; }
		public RectTransform viewport { get; set; }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
	{
		public float spacing { get; set; }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
