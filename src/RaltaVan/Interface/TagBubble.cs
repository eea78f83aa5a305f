/*
 * Draws a tag-shaped frame of sprites around a text label and keeps it horizontally inside the
 * screen. SetTagBubble must run first: it sets the text, turns '#' into line breaks, records the
 * resting position and picks a context from the parent's components. The next OnEnable starts
 * SetupSprite, which waits a frame and then tiles end caps, random middle tiles and one-unit fill
 * strips across the text width. Later enables and disables only reposition the bubble, through
 * FitOnScreen and OnDisable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Interface.Inventory;
using RaltaVan.Interface.TouchInterface;

namespace RaltaVan.Interface
{
	using Screen = UnityEngine.Screen;
	public class TagBubble : MonoBehaviour
	{
		public string actText;

		[SerializeField] private Text actTextField;

		[SerializeField] private Image tagLeft;
		[SerializeField] private Image tag;
		[SerializeField] private Image tagRight;

		[SerializeField] private Sprite tagEnd;
		[SerializeField] private Sprite tagFill;
		[SerializeField] private Sprite[] tagTiles;

		[SerializeField] private Sprite tag2Start;
		[SerializeField] private Sprite tag2End;
		[SerializeField] private Sprite tag2Fill;
		[SerializeField] private Sprite[] tag2Tiles;

		private Rect actTextBounds;
		private int actTextBoxWidth;
		private bool twoLines;
		private int tileWidth;

		private bool ready;
		private bool init;

		private Vector3 originalPosition;
		private TagContext tagContext;

		public CanvasGroup canvasGroup;

		private bool isInitiallyScaled = false;

		public void ScaleToMobile()
		{
			// The factor is cast to int before multiplying, so a factor of 1.5 leaves the font
			// size unchanged while the images below get the full 1.5.
			actTextField.fontSize *= (int)SeldevexContainer.GetTheSeldevex().MobileUIScaling;

			Vector3 sc = actTextField.transform.localScale * SeldevexContainer.GetTheSeldevex().MobileUIScaling;

			tag.gameObject.transform.localScale = sc;
			tagLeft.gameObject.transform.localScale = sc;
			tagRight.gameObject.transform.localScale = sc;

			// Stops OnEnable from applying the mobile scale a second time.
			isInitiallyScaled = true;
		}

		public void SetTagBubble(string gText)
		{
			actTextField.font = SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentTagFont;
			canvasGroup = GetComponent<CanvasGroup>();
			actText = gText;
			// Horizontal step between middle tiles; the text width divided by this gives the tile
			// count.
			tileWidth = 58;

			// '#' marks a line break, e.g. "Open#door" becomes "Open\ndoor" and selects the
			// two-line sprite set.
			var split = actText.Split('#');
			if(split.Length > 1)
			{
				twoLines = true;
				actText = actText.Replace("#", "\n");
			}
			else
			{
				twoLines = false;
			}

			actTextField.text = actText;

			// OnEnable does nothing until this flag is set, so the bubble must be configured
			// before it is enabled.
			init = true;
			tagContext = TagContext.Scene;

			originalPosition = transform.localPosition;

			Transform p = transform.parent;

			if (p != null)
			{
				if (p.GetComponent<ItemSlot>() != null)
				{
					tagContext = TagContext.Inventory;
					originalPosition = new Vector2(0, 50);
				}

				// Both checks run, so a parent with both components ends up in the context-menu
				// case.
				if (p.GetComponent<TouchInterface.ContextMenu>() != null)
				{
					tagContext = TagContext.ContenxtMenu;
					originalPosition = new Vector2(0, 50);
				}
			}
		}

		private void OnEnable()
		{
			// The frame is built only once; ready is set at the end of SetupSprite, and later
			// enables only reposition.
			if (!ready && init)
			{
				// Scene tags are never given the mobile scale.
				if (SeldevexContainer.GetTheSeldevex().IsMobile && tagContext != TagContext.Scene && !isInitiallyScaled)
				{
					ScaleToMobile();
				}

				StartCoroutine("SetupSprite");
			}

			if (ready && init && tagContext != TagContext.Scene)
			{
				FitOnScreen();
			}
		}

		private void OnDisable()
		{
			// Restores the resting position so the next FitOnScreen offsets from it rather than
			// from a shifted spot; context-menu tags are not reset.
			if (tagContext == TagContext.Scene)
			{
				transform.localPosition = originalPosition;
			}

			if (tagContext == TagContext.Inventory)
			{
				GetComponent<RectTransform>().anchoredPosition = originalPosition;
			}
		}

		IEnumerator SetupSprite()
		{
			// Waiting lets this frame's layout run before the text rect's size is read for tiling.
			yield return new WaitForEndOfFrame();

			if(twoLines) BuildTagFrame2Lines();
			else BuildTagFrame();

			actTextField.transform.localPosition = new Vector3(0, 1, 0);
			ready = true;
		}

		private void BuildTagFrame()
		{
			// Example: a text width of 200 gives 3 tiles (174 units) plus 26 one-unit fill strips.
			int midPart = Mathf.FloorToInt(actTextField.rectTransform.sizeDelta.x / tileWidth);
			int offsetAdd = Mathf.FloorToInt(actTextField.rectTransform.sizeDelta.x % tileWidth);

			var viewCorners = new Vector3[4];
			actTextField.rectTransform.GetWorldCorners(viewCorners);
			// World corners run bottom-left, top-left, top-right, bottom-right, so the caps sit at
			// the midpoints of the left and right edges.
			tagLeft.rectTransform.position = viewCorners[0] + (viewCorners[1] - viewCorners[0]) * .5f;

			var right = viewCorners[2] + (viewCorners[3] - viewCorners[2]) * .5f;
			right.x = Mathf.Floor(right.x);

			tagRight.rectTransform.position = right;

			int rnd = Random.Range(0, tagTiles.Length);
			tag.sprite = tagTiles[rnd];
			tag.SetNativeSize();
			right = new Vector3(tagLeft.rectTransform.anchoredPosition.x, tagLeft.rectTransform.anchoredPosition.y + GetTagOffset(rnd), 0);
			// The y is overwritten with the offset alone, so only tagLeft's x is kept.
			right.y = GetTagOffset(rnd);
			tag.rectTransform.anchoredPosition = right;
			// The first tile is hidden when the text is narrower than one tile.
			tag.gameObject.SetActive( (midPart > 0) );

			GameObject temp;

			// Starts at 1 because the existing tag image is tile 0; each clone sits tileWidth*i to
			// its right.
			for (int i = 1; i < midPart; i++)
			{
				rnd = Random.Range(0, tagTiles.Length);
				temp = Instantiate(tag.gameObject);
				temp.transform.SetParent(transform);
				temp.GetComponent<Image>().sprite = tagTiles[rnd];
				temp.GetComponent<Image>().SetNativeSize();
				right = tag.GetComponent<RectTransform>().anchoredPosition + new Vector2(tileWidth * i, GetTagOffset(rnd));
				right.y = GetTagOffset(rnd);
				temp.GetComponent<RectTransform>().anchoredPosition = right;
				temp.GetComponent<Image>().rectTransform.localScale = tag.gameObject.transform.localScale;
			}

			for (int i = 0; i < offsetAdd; i++)
			{
				temp = Instantiate(tag.gameObject);
				// Clones are activated because the source tag may have been hidden when midPart is
				// 0.
				temp.SetActive(true);
				temp.transform.SetParent(transform);
				temp.GetComponent<Image>().sprite = tagFill;
				temp.GetComponent<Image>().SetNativeSize();

				right = tag.GetComponent<RectTransform>().anchoredPosition + new Vector2(midPart * tileWidth + 1f * i, 0);
				right.y = 0;
				temp.GetComponent<RectTransform>().anchoredPosition = right;
				temp.GetComponent<Image>().rectTransform.localScale = tag.gameObject.transform.localScale;
			}

			// Moving the text to the last sibling draws it above the tiles.
			actTextField.rectTransform.SetAsLastSibling();

			if (tagContext != TagContext.Scene)
			{
				FitOnScreen();
			}
		}

		private void BuildTagFrame2Lines()
		{
			int midPart = Mathf.FloorToInt(actTextField.rectTransform.sizeDelta.x / tileWidth);
			// Unlike the single-line version this rounds up, so a width of 200.4 gives 27 fill
			// strips instead of 26.
			int offsetAdd = Mathf.CeilToInt(actTextField.rectTransform.sizeDelta.x % tileWidth);

			var viewCorners = new Vector3[4];
			actTextField.rectTransform.GetWorldCorners(viewCorners);
			tagLeft.rectTransform.position = viewCorners[0] + (viewCorners[1] - viewCorners[0]) * .5f;
			tagRight.rectTransform.position = viewCorners[2] + (viewCorners[3] - viewCorners[2]) * .5f;

			// Only the two-line path swaps the cap sprites; BuildTagFrame keeps whatever sprites
			// the caps already have.
			tagLeft.sprite = tag2Start;
			tagLeft.SetNativeSize();
			tagRight.sprite = tag2End;
			tagRight.SetNativeSize();

			int rnd = Random.Range(0, tag2Tiles.Length);
			tag.sprite = tag2Tiles[rnd];
			tag.SetNativeSize();

			var pos = new Vector3(tagLeft.rectTransform.anchoredPosition.x, tagLeft.rectTransform.anchoredPosition.y + GetTagOffset(rnd), 0);
			pos.y = GetTagOffset(rnd);
			tag.rectTransform.anchoredPosition = pos;
			tag.gameObject.SetActive((midPart > 0));

			GameObject temp;

			for (int i = 1; i < midPart; i++)
			{
				rnd = Random.Range(0, tag2Tiles.Length);
				temp = Instantiate(tag.gameObject);
				temp.transform.SetParent(transform);
				temp.GetComponent<Image>().sprite = tag2Tiles[rnd];
				temp.GetComponent<Image>().SetNativeSize();
				pos = tag.GetComponent<RectTransform>().anchoredPosition + new Vector2(tileWidth * i, GetTagOffset(rnd));
				pos.y = GetTagOffset(rnd);
				temp.GetComponent<RectTransform>().anchoredPosition = pos;
				temp.GetComponent<Image>().rectTransform.localScale = tag.gameObject.transform.localScale;
			}

			for (int i = 0; i < offsetAdd; i++)
			{
				temp = Instantiate(tag.gameObject);
				temp.SetActive(true);
				temp.transform.SetParent(transform);
				temp.GetComponent<Image>().sprite = tag2Fill;
				temp.GetComponent<Image>().SetNativeSize();

				pos = tag.GetComponent<RectTransform>().anchoredPosition + new Vector2(midPart * tileWidth + 1f * i, 0);
				pos.y = 0;
				temp.GetComponent<RectTransform>().anchoredPosition = pos;
				temp.GetComponent<Image>().rectTransform.localScale = tag.gameObject.transform.localScale;
			}

			// Unlike BuildTagFrame, this path does not call FitOnScreen itself.
			actTextField.rectTransform.SetAsLastSibling();
		}

		/// <summary>
		/// Gives each tile sprite index a vertical offset: index 1 is raised by 1 in both layouts,
		/// index 3 only in single-line tags, and all others are 0.
		/// </summary>
		private float GetTagOffset(int o)
		{
			switch (o)
			{
				case 0: return twoLines ? 0 : 0f;
				case 1: return twoLines ? 1 : 1f;
				case 2: return twoLines ? 0 : 0f;
				case 3: return twoLines ? 0 : 1f;
				default: return twoLines ? 0f : 0f;
			}
		}

		/// <summary>
		/// Projects the text's left and right corners to screen space; e.g. a left edge at x = -10
		/// gives an offset of +34, i.e. the overhang plus a 24-pixel margin, while a right edge 5
		/// past Screen.width gives -29.
		/// </summary>
		public void FitOnScreen()
		{
			var viewCorners = new Vector3[4];
			actTextField.rectTransform.GetWorldCorners(viewCorners);
			Vector3 offsetScreen = Vector3.zero;

			if(Camera.main.WorldToScreenPoint(viewCorners[0]).x < 0)
			{
				offsetScreen.x = -Camera.main.WorldToScreenPoint(viewCorners[0]).x + 24;
			}

			if (Camera.main.WorldToScreenPoint(viewCorners[3]).x > Screen.width)
			{
				offsetScreen.x -= 24;
				offsetScreen.x -= Camera.main.WorldToScreenPoint(viewCorners[3]).x - Screen.width;
			}
				
			if(offsetScreen != Vector3.zero)
			{
				// Scene tags convert the offset back to world space and drop its y; context-menu
				// tags are never moved here.
				if(tagContext == TagContext.Scene)
				{
					offsetScreen = Camera.main.ScreenToWorldPoint(offsetScreen);
					offsetScreen.y = 0;
					transform.localPosition = originalPosition + offsetScreen;
				}

				if (tagContext == TagContext.Inventory)
				{
					GetComponent<RectTransform>().anchoredPosition = originalPosition + offsetScreen;
				}
			}
		}
	}
}
