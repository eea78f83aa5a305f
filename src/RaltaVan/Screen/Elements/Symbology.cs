/*
 * Shows a button prompt image with an optional label and picks the image variant for the running
 * platform. Initialize hides imageXBox and imagePS, then, based on
 * SeldevexContainer.GetTheSeldevex().Platform, swaps the image field to the matching variant and
 * activates whichever image remains. UpdateAlignment turns the two enum settings into a label
 * pivot and an image anchor. SetFont shifts both the label and the image by fixed offsets when the
 * label moves onto or off one particular font. Start and SetFont each call Initialize only while
 * initialized is false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RaltaVan.Screen.Elements
{
	[ExecuteInEditMode]
	public class Symbology : MonoBehaviour
	{
		public enum SymbologyAlignment
		{
			CENTER,
			LEFT,
			UP,
			DOWN,
			RIGHT,
			COUNT
		}

		public Image imageXBox;
		public Image imagePS;
		public Image image;
		public Text textLabel;

		public SymbologyAlignment textAlignment;
		public SymbologyAlignment imageAlignment;

		/// <summary>
		/// This guards Initialize so the platform swap runs only once, whether Start or SetFont
		/// reaches it first.
		/// </summary>
		bool initialized = false;

		/// <summary>
		/// These are applied when switching onto the font named in SetFont and undone when
		/// switching off it.
		/// </summary>
		private readonly Vector3 MOTTI_FONT_TEXT_OFFSET = new Vector3 (0, +56, 0);
		private readonly Vector3 MOTTI_FONT_IMAGE_OFFSET = new Vector3 (0, -50, 0);
		private Vector3 textlabelOffset = Vector3.zero;
		private Vector3 imageOffset = Vector3.zero;

		public void Start ()
		{
			if (!initialized)
				Initialize ();
		}

		void Initialize ()
		{
			if (imageXBox != null)
				imageXBox.gameObject.SetActive (false);
			if (imagePS != null)
				imagePS.gameObject.SetActive (false);

			// For "XBox" or "PS", the generic image is hidden and the field is replaced only if
			// the matching variant is assigned. Any other platform keeps the generic image.
			switch (SeldevexContainer.GetTheSeldevex ().Platform) {
			case "XBox":
				if (imageXBox != null && image != null)
					image.gameObject.SetActive (false);
				image = imageXBox != null ? imageXBox : image;
				break; 
			case "PS":
				if (imagePS != null && image != null)
					image.gameObject.SetActive (false);
				image = imagePS != null ? imagePS : image;
				break;
			default: 
				break;
			}

			// Whatever image ends up in the field is switched on. Later alignment and font offsets
			// act on this platform-chosen image.
			if (image != null)
				image.gameObject.SetActive (true);
			
			
			initialized = true;
		}

		public void UpdateAlignment ()
		{
			SetTextAlignment (textAlignment);
			SetImageAlignment (imageAlignment);
		}

		void SetTextAlignment (SymbologyAlignment alignment)
		{
			if (textLabel != null) {
				// COUNT and any unlisted value fall through to default, which leaves the pivot
				// unchanged.
				switch (alignment) {
				case SymbologyAlignment.CENTER:
					textLabel.rectTransform.pivot = new Vector2 (0.5f, 0.5f);
					break;
				case SymbologyAlignment.LEFT:
					textLabel.rectTransform.pivot = new Vector2 (0, 0.5f);
					break;
				case SymbologyAlignment.UP:
					textLabel.rectTransform.pivot = new Vector2 (0.5f, 1);
					break;
				case SymbologyAlignment.RIGHT:
					textLabel.rectTransform.pivot = new Vector2 (1, 0.5f);
					break;
				case SymbologyAlignment.DOWN:
					textLabel.rectTransform.pivot = new Vector2 (0.5f, 0);
					break;
				default:
					break;
				}
			}
		}

		void SetImageAlignment (SymbologyAlignment alignment)
		{
			if (image != null) {
				// anchorMin and anchorMax are set to the same point, so the image is pinned to one
				// point of its parent rather than stretched.
				switch (alignment) {
				case SymbologyAlignment.CENTER:
					image.rectTransform.anchorMin = new Vector2 (0.5f, 0.5f);
					image.rectTransform.anchorMax = new Vector2 (0.5f, 0.5f);
					break;
				case SymbologyAlignment.LEFT:
					image.rectTransform.anchorMin = new Vector2 (0, 0.5f);
					image.rectTransform.anchorMax = new Vector2 (0, 0.5f);
					break;
				case SymbologyAlignment.UP:
					image.rectTransform.anchorMin = new Vector2 (0.5f, 1.0f);
					image.rectTransform.anchorMax = new Vector2 (0.5f, 1.0f);
					break;
				case SymbologyAlignment.RIGHT:
					image.rectTransform.anchorMin = new Vector2 (1, 0.5f);
					image.rectTransform.anchorMax = new Vector2 (1, 0.5f);
					break;
				case SymbologyAlignment.DOWN:
					image.rectTransform.anchorMin = new Vector2 (0.5f, 0);
					image.rectTransform.anchorMax = new Vector2 (0.5f, 0);
					break;
				default:
					break;
				}
			}
		}

		public void SetText (string text)
		{
			this.textLabel.text = text;
		}

		public void SetFont (Font font)
		{
			if (!initialized) {
				Initialize ();
			}

			// Skipping an unchanged font keeps the offsets from being applied twice. Moving onto
			// the named font adds them and moving off it subtracts them, so repeated switches
			// cancel out. Switching between two other fonts moves nothing.
			if (this.textLabel != null && font != this.textLabel.font) {
				if (font.name == "motti_reg_56") {
					this.textLabel.transform.localPosition += MOTTI_FONT_TEXT_OFFSET;
					this.image.transform.localPosition += MOTTI_FONT_IMAGE_OFFSET;
				} else if (this.textLabel.font != null && this.textLabel.font.name == "motti_reg_56") {
					this.textLabel.transform.localPosition -= MOTTI_FONT_TEXT_OFFSET;
					this.image.transform.localPosition -= MOTTI_FONT_IMAGE_OFFSET;
				}
					
				this.textLabel.font = font;
			}
		}
	}
}
