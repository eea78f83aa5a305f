/*
 * Moves a location screen's graphics container so the view follows the player along one axis,
 * chosen by scrollType. SendScrollingEvent compares the player's on-screen position with a small
 * anchor band and dispatches a SCROLL_TO event. RecieveScrollEvent then attaches
 * OnEnterFrameEventScrolling, which each frame shifts gfxContainer by a step derived from the
 * player's speed, moves the background and foreground layers with parallax, and keeps
 * hotspotContainer equal to gfxContainer. ScrollToAligned jumps or animates straight to a position
 * clamped to the scroll limits. LockAndSave, ZoomTo, ScrollTo and FreeAndReset form a scripted
 * camera mode that stops following, tweens freely and later restores a snapshot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace RaltaVan.LocationScreen {
	public class ScrollHandler : SeldevexSprite {

		public enum ScrollType {
			SCROLL_HORIZONTAL = 1001,
			SCROLL_VERTICAL = 2002
		}
		/// <summary>
		/// Selects the axis that following, aligning and parallax scaling apply to.
		/// </summary>
		public ScrollType scrollType;

		/// <summary>
		/// Screen whose gfxContainer, hotspotContainer, layer lists and player this class reads and
		/// moves.
		/// </summary>
		public LocationScreen locScreenRef;

		#region Horizontal Variables
		[SerializeField]
		private int actScrollPos;

		[SerializeField]	
		private int maxScrollPos;

		[SerializeField]	
		private int leftScrollBound;

		[SerializeField]	
		private int rightScrollBound;

	 	public bool reachedLeftBorder = false;
		
		public bool reachedRightBorder = false;

		/// <summary>
		/// Lowest allowed gfxContainer.x; horizontal scrolling stops there, and AnimatedScrolling
		/// clamps x to rightBorder..0.
		/// </summary>
		public int rightBorder;

		/// <summary>
		/// A player screen x (player.x + gfxContainer.x) below this starts a scroll;
		/// SetScrollAnchor sets it to the anchor minus 2.
		/// </summary>
		public int startScrollLeftBorder;

		/// <summary>
		/// Anchor plus 2; elsewhere startScrollRightBorder - 2 is used as the anchor itself.
		/// </summary>
		public int startScrollRightBorder;
		#endregion

		/// <summary>
		/// Screen x where ScrollToAligned places the given position and from which ScrollHorizontal
		/// measures its stop radius.
		/// </summary>
		[SerializeField]
		private int screenHalf;

		#region Vertical Variables
		/// <summary>
		/// A player screen y above this starts a scroll; startScrollUpBorder - 2 serves as the
		/// vertical anchor in ScrollVertical.
		/// </summary>
		[SerializeField]
		private int startScrollUpBorder;

		[SerializeField]
		private int startScrollDownBorder;

		public bool reachedUpBorder =false;

		public bool reachedDownBorder =false;

		[SerializeField]
		private int screenHalfY;

		/// <summary>
		/// Largest allowed gfxContainer.y; vertical scrolling keeps y within 0..downBorder.
		/// </summary>
		public float downBorder;
		#endregion

		public int actScrollToPos;
		public float scrollingSpeed;

		private bool _scrollingSwitch = false;
		private List<ScrollToPos> _scrollToAreas;
		/// <summary>
		/// Guards against attaching OnEnterFrameEventScrolling twice or detaching it when it is not
		/// attached.
		/// </summary>
		private bool _enterframeCamFollowerAdded = false;
		/// <summary>
		/// While true, the per-frame follow does nothing; written by SetLockScreen, ScrollToAligned
		/// and LockAndSave, and cleared once FreeAndReset completes.
		/// </summary>
		private bool _lockScreen = false;

		/// <summary>
		/// Set when a SCROLL_TO event goes out and cleared when the per-frame follow meets its stop
		/// condition, so only one event is sent per scroll.
		/// </summary>
		private bool _scrolling;

		private Tweener zoomTween;
		private Tweener xScrollTween;
		private Tweener yScrollTween;

		private DispatchEnterFrame _enterFrameDispatcher;

		private UnityEngine.Camera _scrollCamera;

		/// <summary>
		/// Snapshot taken by LockAndSave; while it exists ZoomTo and ScrollTo work, and
		/// FreeAndReset consumes it.
		/// </summary>
		private ScrollSave _scrollSave;

		public UnityEngine.Camera scrollCamera {
			get {
				// Unity's implicit bool test is also false for a destroyed camera, so the main
				// camera is looked up again in that case.
				if (!_scrollCamera) {
					_scrollCamera = UnityEngine.Camera.main;
				}

				return _scrollCamera;
			} 
		}

		private DispatchEnterFrame enterFrameDispatcher {
			get {
				if (!_enterFrameDispatcher) {
					// Found by tag once and then cached; if no object carries the tag, this line
					// throws.
					_enterFrameDispatcher = GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>();
				}

				return _enterFrameDispatcher;
			}
		}

		/// <summary>
		/// Places the view on the player's current position without animation and unlocks
		/// following, since ScrollToAligned also writes _lockScreen.
		/// </summary>
		public void InitScrollPos () {
			switch (scrollType) {
			case ScrollType.SCROLL_HORIZONTAL:
				ScrollToAligned(Mathf.RoundToInt(locScreenRef.actPlayer.x), false, false);
				break;

			case ScrollType.SCROLL_VERTICAL:
				ScrollToAligned (Mathf.RoundToInt(locScreenRef.actPlayer.y), false, false);
				break;
			}
		}

		/// <summary>
		/// Stores the event's direction and starts the per-frame follow; repeated events do not
		/// attach the handler twice.
		/// </summary>
		public void RecieveScrollEvent (ScrollingEvent e) {
			if (!_scrollingSwitch) {
				actScrollToPos = e.scrollToPos;
				_scrollingSwitch = false;
				AddScrollingToEnterFrameEvent();
			}
		}

		/// <summary>
		/// Compares the player's screen position (world position plus container offset) with the
		/// anchor band and announces a scroll of -1 or 1, unless one is already running or the
		/// border in that direction has been reached.
		/// </summary>
		public void SendScrollingEvent (RaltaVan.Events.Event e) {
			// Check for alive references
			if (locScreenRef.objectArray == null || locScreenRef.characterArray == null) {
				Debug.LogWarning ("calling scroller although we already disposed the screen ... returning");
				return;
			}

			if (_scrolling) {
				return;
			}

			switch (scrollType) {

			case ScrollType.SCROLL_HORIZONTAL:

				// With an anchor of 300 the band is 298..302, so a player at x 700 in a container
				// at -403 sits at 297 and triggers -1.
				if ((locScreenRef.actPlayer.x + locScreenRef.gfxContainer.x) < startScrollLeftBorder && !reachedLeftBorder) {
					_scrolling = true;
					ScrollingEvent scrollingEvent = new ScrollingEvent (ScrollingEvent.EVENT_TYPE_SCROLL_TO, -1);
					DispatchEvent(scrollingEvent);
				}

				if ((locScreenRef.actPlayer.x + locScreenRef.gfxContainer.x) > startScrollRightBorder && !reachedRightBorder) {
					_scrolling = true;
					ScrollingEvent scrollingEvent = new ScrollingEvent (ScrollingEvent.EVENT_TYPE_SCROLL_TO, 1);
					DispatchEvent (scrollingEvent);
				}

				// Keeps the clickable hotspots aligned with the graphics even when no scroll
				// starts.
				locScreenRef.hotspotContainer.x = locScreenRef.gfxContainer.x;

				break;

			case ScrollType.SCROLL_VERTICAL:

				if ((locScreenRef.actPlayer.y + locScreenRef.gfxContainer.y) > startScrollUpBorder && !reachedUpBorder) {
					_scrolling = true;
					ScrollingEvent scrollingEvent = new ScrollingEvent (ScrollingEvent.EVENT_TYPE_SCROLL_TO, -1);
					DispatchEvent(scrollingEvent);
				}

				if ((locScreenRef.actPlayer.y + locScreenRef.gfxContainer.y) < startScrollDownBorder && !reachedDownBorder) {
					_scrolling = true;
					ScrollingEvent scrollingEvent = new ScrollingEvent (ScrollingEvent.EVENT_TYPE_SCROLL_TO, 1);
					DispatchEvent (scrollingEvent);
				}

				locScreenRef.hotspotContainer.y = locScreenRef.gfxContainer.y;

				break;
			}
		}

		/// <summary>
		/// Frame handler: it is skipped while locked or once the screen's arrays are gone;
		/// otherwise it derives this frame's step from the player's speed.
		/// </summary>
		public void OnEnterFrameEventScrolling (RaltaVan.Events.Event e) {
			if (_lockScreen) {
				return;
			}

			if (locScreenRef == null || locScreenRef.objectArray == null || locScreenRef.characterArray == null || locScreenRef.actPlayer == null) {
				Debug.LogWarning ("calling scroller although we already disposed the screen ... returning");
				return;
			}

			switch (scrollType) {
			case ScrollType.SCROLL_HORIZONTAL:
				// The step is 90% of the player's speed magnitude, so actXSpeed -10 gives 9 and
				// the view moves slightly slower than the player.
				scrollingSpeed = locScreenRef.actPlayer.actXSpeed * 0.9f;
				scrollingSpeed = Mathf.Abs (scrollingSpeed);

				ScrollHorizontal ();
				break;

			case ScrollType.SCROLL_VERTICAL:
				scrollingSpeed = locScreenRef.actPlayer.actYSpeed * 0.9f;
				scrollingSpeed = Mathf.Abs (scrollingSpeed);

				ScrollVertical ();
				break;

			default:
				break;
			}
		}

		public void SetLockScreen (bool gLockScreen) {
			_lockScreen = gLockScreen;
		}

		/// <summary>
		/// Puts the given world coordinate at the screen reference point (screenHalf or
		/// screenHalfY) by computing a container offset that includes the current one. It clamps
		/// the offset to the scroll limits and marks any border reached. It also sets the lock
		/// state from isLockedScreen; speed is used only on the animated path.
		/// </summary>
		public void ScrollToAligned (int axisPosition, bool isAnimated, bool isLockedScreen, int speed = -1) {
			_lockScreen = isLockedScreen;

			switch (scrollType) {
			case ScrollType.SCROLL_HORIZONTAL:
				// With screenHalf 512, the container at 0 and a position of 800, posX is -288; it
				// is then kept between rightBorder and 0.
				float posX = screenHalf - (locScreenRef.gfxContainer.x + axisPosition);

				float restPos;
				// Clamping only sets the reached flags; they are not cleared when posX lies inside
				// the range.
				if (posX < rightBorder) {
					restPos = (posX - rightBorder);
					posX = rightBorder;
					reachedRightBorder = true;
				} else if (posX > 0) {
					restPos = posX - leftScrollBound;
					posX = 0;
					reachedLeftBorder = true;
				}

				if (isAnimated) {
					StartCoroutine (AnimatedScrolling (posX, speed));
				} else {
					locScreenRef.gfxContainer.x = posX;
					locScreenRef.hotspotContainer.x = locScreenRef.gfxContainer.x;

					MoveXInBackAndForegrounds (posX);
				}
				
				break;

			case ScrollType.SCROLL_VERTICAL:
				float posY = screenHalfY - (locScreenRef.gfxContainer.y + axisPosition);

				// The vertical range is the reverse of the horizontal one: the container y stays
				// within 0..downBorder.
				if (posY > downBorder) {
					restPos = posY - downBorder;
					posY = downBorder;
					reachedDownBorder = true;
				} else if (posY < 0){
					restPos = posY;
					posY =0;
					reachedUpBorder = true;
				}

				if (isAnimated) {
					StartCoroutine (AnimatedScrolling (posY, speed));
				} else {
					locScreenRef.gfxContainer.y = posY;
					locScreenRef.hotspotContainer.y = locScreenRef.gfxContainer.y;

					SetYInBackAndForeground (posY);
				}

				break;
			}
		}

		/// <summary>
		/// Defines a 4-unit dead band around the given anchor, so xPosition 400 gives 398..402; -1
		/// picks a fixed default band for that axis. Vertically, "up" is the larger value, the
		/// anchor plus 2.
		/// </summary>
		public void SetScrollAnchor (int xPosition, int yPosition) {
			if (xPosition == -1) {
				startScrollLeftBorder = 510;
				startScrollRightBorder = 514;
			} else {
				startScrollLeftBorder = xPosition - 2;
				startScrollRightBorder = xPosition + 2;
			}

			if (yPosition == -1) {
				startScrollUpBorder = 290;
				startScrollDownBorder = 286;
			} else {
				startScrollUpBorder = yPosition + 2;
				startScrollDownBorder = yPosition - 2;
			}
		}

		/// <summary>
		/// Attaching the handler twice would run it twice per frame and double the step.
		/// </summary>
		public void AddScrollingToEnterFrameEvent () {
			if (!_enterframeCamFollowerAdded) {
				_enterframeCamFollowerAdded = true;
				enterFrameDispatcher.EnterFrameEvent += OnEnterFrameEventScrolling;
			}
		}

		public void RemoveScrollingFromEnterFrameEvent () {
			if (_enterframeCamFollowerAdded) {
				_enterframeCamFollowerAdded = false;
				enterFrameDispatcher.EnterFrameEvent -= OnEnterFrameEventScrolling;
			}
		}

		/// <summary>
		/// Enters scripted camera mode: it stops per-frame following and snapshots the container,
		/// the layers and the camera size so ZoomTo and ScrollTo can run and FreeAndReset can
		/// restore them.
		/// </summary>
		public void LockAndSave () {
			_lockScreen = true;
			RemoveScrollingFromEnterFrameEvent ();

			_scrollSave = new ScrollSave (locScreenRef.gfxContainer, locScreenRef.bgGfxArray, locScreenRef.fgGfxArray, scrollCamera);
		}

		/// <summary>
		/// Leaves scripted mode. It stops running tweens and tweens back to the snapshot over
		/// duration, restoring positions only when reset is true and the camera size always. After
		/// duration plus 0.1 s it resumes following and dispatches CAMERA_FREE.
		/// </summary>
		public void FreeAndReset (bool reset, float duration) {
			// Kill(false) stops each tween where it is without completing it, so its OnComplete
			// event is not dispatched.
			if (zoomTween != null) 	zoomTween.Kill(false);
			if (xScrollTween != null) xScrollTween.Kill(false);
			if (yScrollTween != null) yScrollTween.Kill(false);

			if (_scrollSave == null) {
				Debug.LogWarning ("Didn't call LockAndSave before. So calling this has no effect!");
				return;
			}

			_scrollSave.ApplySaved (reset, duration);
			_scrollSave = null;

			// Invoke finds the method by its name string, so renaming
			// DispatchFreeAndResetCompleted breaks this call without a compile error.
			Invoke ("DispatchFreeAndResetCompleted", duration + 0.1f);
		}

		private void DispatchFreeAndResetCompleted () {
			_lockScreen = false;
			AddScrollingToEnterFrameEvent (); // We need to add the scroll callback again

			// Inform everyone subscribed for this event that we're done
			ScrollingEvent e = new ScrollingEvent(ScrollingEvent.EVENT_TYPE_CAMERA_FREE, -1);
			DispatchEvent (e);
		}

		/// <summary>
		/// Works only in scripted mode; a new zoom replaces a running one, and CAMERA_ZOOM_TO is
		/// dispatched when the tween ends.
		/// </summary>
		public void ZoomTo (float size, float duration) {
			if (_scrollSave == null) {
				return;
			}

			if (zoomTween != null) zoomTween.Kill(false);

			zoomTween = DOTween.To(
				(stepSize) => {
					scrollCamera.orthographicSize = stepSize;
				}, 
				scrollCamera.orthographicSize, 
				size, 
				duration
			).OnComplete(() => {
				ScrollingEvent e = new ScrollingEvent (ScrollingEvent.EVENT_TYPE_CAMERA_ZOOM_TO, -1);
				DispatchEvent (e);
			});
		}

		/// <summary>
		/// Works only in scripted mode; container x and y tween separately to position, and only
		/// the y tween reports completion with CAMERA_SCROLL_TO.
		/// </summary>
		public void ScrollTo (Vector2 position, float duration) {
			if (_scrollSave == null) {
				return;
			}

			if (xScrollTween != null) xScrollTween.Kill (false);

			xScrollTween = DOTween.To((x) => {
				// The change from the previous value is computed before assigning, so the layers
				// get only this step's movement times their factor.
				float lastPosX = x - locScreenRef.gfxContainer.x;

				locScreenRef.gfxContainer.x = x;
				MoveXInBackAndForegrounds(lastPosX);
			}, 
			locScreenRef.gfxContainer.x, 
			position.x, 
			duration);

			if (yScrollTween != null) yScrollTween.Kill (false);

			yScrollTween = DOTween.To((y) => {
				float lastPosY = y - locScreenRef.gfxContainer.y;

				locScreenRef.gfxContainer.y = y;
				MoveYInBackAndForeground(lastPosY);
			}, 
			locScreenRef.gfxContainer.y, 
			position.y, 
			duration).OnComplete(() => {
				ScrollingEvent e = new ScrollingEvent (ScrollingEvent.EVENT_TYPE_CAMERA_SCROLL_TO, -1);
				DispatchEvent (e);
			});
		}

		/// <summary>
		/// One frame of horizontal following; radius is the player's on-screen distance from
		/// screenHalf. Left of the band, the container moves right by the step until it would pass
		/// 0. Right of the anchor, it moves left until it would pass rightBorder.
		/// </summary>
		private void ScrollHorizontal () {
			// For example, screenHalf 512, a container at -200 and a player at 690 give 512 - 490
			// = 22, so radius is 22; with a step of 4.5 scrolling continues.
			int radius = (int)(screenHalf - (locScreenRef.gfxContainer.x + locScreenRef.actPlayer.x));
			if (radius <= 0) {
				radius *=-1;
			}

			if (locScreenRef.actPlayer.x + locScreenRef.gfxContainer.x < startScrollLeftBorder && !reachedLeftBorder) {
				if (reachedRightBorder) {
					reachedRightBorder = false;
				}

				// When the next step would pass 0, the container snaps to the limit instead of
				// overshooting.
				if (locScreenRef.gfxContainer.x + scrollingSpeed > 0) {
					reachedLeftBorder = true;

					if (locScreenRef.gfxContainer.x != 0) {
						SetXInBackAndForeground (0);
						locScreenRef.gfxContainer.x = 0;
					}
				} else {
					// Stop condition: the player is back exactly on the anchor, within one step of
					// screenHalf (radius < step), or a border flag is set. Clearing _scrolling
					// lets SendScrollingEvent fire again.
					if ((locScreenRef.actPlayer.x + locScreenRef.gfxContainer.x) == (startScrollRightBorder - 2) || radius < scrollingSpeed || reachedLeftBorder || reachedRightBorder) {
						_scrollingSwitch = false;
						_scrolling = false;
					} else {
						locScreenRef.gfxContainer.x += scrollingSpeed;

						MoveXInBackAndForegrounds (scrollingSpeed);
					}
				}
			} else if ((locScreenRef.actPlayer.x + locScreenRef.gfxContainer.x) > (startScrollRightBorder - 2) && !reachedRightBorder) {
				// This branch tests against startScrollRightBorder - 2, the anchor itself, so it
				// applies as soon as the player is right of the anchor.
				if (reachedLeftBorder) {
					reachedLeftBorder = false;
				}

				// Limit check for moving left: the container stops at rightBorder rather than
				// going below it.
				if (locScreenRef.gfxContainer.x - scrollingSpeed < rightBorder) {
					reachedRightBorder = true;

					if (locScreenRef.gfxContainer.x != rightBorder) {
						SetXInBackAndForeground (rightBorder);
						locScreenRef.gfxContainer.x = rightBorder;
					}
				} else {

					if ((locScreenRef.actPlayer.x + locScreenRef.gfxContainer.x) == (startScrollRightBorder - 2) || radius < scrollingSpeed || reachedLeftBorder || reachedRightBorder) {
						_scrollingSwitch = false;
						_scrolling = false;
					} else {
						locScreenRef.gfxContainer.x -= scrollingSpeed;

						MoveXInBackAndForegrounds (-scrollingSpeed);
					}
				}
			}

			// Hotspots follow the container after every frame step.
			locScreenRef.hotspotContainer.x = locScreenRef.gfxContainer.x;
		}

		/// <summary>
		/// Vertical counterpart of ScrollHorizontal. Here radius is measured from the anchor
		/// (startScrollUpBorder - 2) instead of a screen midpoint, and neither branch is guarded by
		/// the reached flags on entry. A final clamp keeps the container within 0..downBorder.
		/// </summary>
		private void ScrollVertical () {
			int radius = Mathf.RoundToInt(startScrollUpBorder - 2 - (locScreenRef.gfxContainer.y + locScreenRef.actPlayer.y));
			if (radius <= 0) {
				radius *=-1;
			}

			if (locScreenRef.actPlayer.y + locScreenRef.gfxContainer.y > startScrollUpBorder) {
				if (reachedDownBorder) {
					reachedDownBorder = false;
				}

				// Because the step is never negative, this is true only when y is already below
				// -step; y then snaps to 0 instead of moving further.
				if (locScreenRef.gfxContainer.y + scrollingSpeed < 0) {
					reachedUpBorder = true;

					if (locScreenRef.gfxContainer.y != 0) {
						SetYInBackAndForeground (0);
						locScreenRef.gfxContainer.y = 0;
					}
				} else {
					if ((locScreenRef.actPlayer.y + locScreenRef.gfxContainer.y) == (startScrollUpBorder - 2) || radius < scrollingSpeed || reachedUpBorder || reachedDownBorder) {
						_scrollingSwitch = false;
						_scrolling = false;
					} else {
						locScreenRef.gfxContainer.y -= scrollingSpeed;
						MoveYInBackAndForeground (-scrollingSpeed);
					}
				}
			} else if ((locScreenRef.actPlayer.y + locScreenRef.gfxContainer.y) < (startScrollUpBorder - 2)) {
				if (reachedUpBorder) {
					reachedUpBorder = false;
				}

				// Unlike the up branch, this tests the current y rather than y after the step; the
				// clamp at the end catches any overshoot.
				if (locScreenRef.gfxContainer.y > downBorder) {
					reachedDownBorder = true;

					if (locScreenRef.gfxContainer.y != downBorder) {
						SetYInBackAndForeground (downBorder);
						locScreenRef.gfxContainer.y = downBorder;
					}
				} else {
					if ((locScreenRef.actPlayer.y + locScreenRef.gfxContainer.y) == (startScrollUpBorder - 2) || radius < scrollingSpeed || reachedUpBorder || reachedDownBorder) {
						_scrollingSwitch = false;
						_scrolling = false;
					} else {
						locScreenRef.gfxContainer.y += scrollingSpeed;
						MoveYInBackAndForeground (scrollingSpeed);
					}
				}
			}

			// Final clamp keeps the container within 0..downBorder whatever the branches above
			// did.
			if (locScreenRef.gfxContainer.y < 0) {
				SetYInBackAndForeground(0);
				locScreenRef.gfxContainer.y = 0;
			}

			if (locScreenRef.gfxContainer.y > downBorder) {
				SetYInBackAndForeground (downBorder);
				locScreenRef.gfxContainer.y = downBorder;
			}

			locScreenRef.hotspotContainer.y = locScreenRef.gfxContainer.y;
		}

		/// <summary>
		/// Coroutine that steps the container toward the target offset distance along scrollType's
		/// axis. Each step is speed × deltaTime × 60, i.e. speed per 60 fps frame, so speed 5 at 30
		/// fps moves 10 units. It ends once the target is reached or passed, clamps to the scroll
		/// limits, and after each frame detaches the follow handler.
		/// </summary>
		private IEnumerator AnimatedScrolling (float distance, int speed) {
			// Negates speed when the target lies below the current offset, so the steps head
			// toward it.
			if (distance < locScreenRef.gfxContainer.y || distance < locScreenRef.gfxContainer.x) {
				speed *=-1;
			}
			Debug.Log (distance);
			while (true) {
				switch (scrollType) {
				case ScrollType.SCROLL_HORIZONTAL:
					if ((speed * Time.deltaTime * 60 > 0 && distance > locScreenRef.gfxContainer.x) || (speed * Time.deltaTime * 60 < 0 && distance < locScreenRef.gfxContainer.x)) {
						locScreenRef.gfxContainer.x += (speed * Time.deltaTime * 60);
					} else {
						yield break;
					}

					float gfxCX = Mathf.Clamp (locScreenRef.gfxContainer.x, rightBorder, 0);
					locScreenRef.gfxContainer.x = gfxCX;
					locScreenRef.hotspotContainer.x = gfxCX;

					SetXInBackAndForeground (gfxCX);

					break;

				case ScrollType.SCROLL_VERTICAL:
					if ((speed * Time.deltaTime * 60 > 0 && distance > locScreenRef.gfxContainer.y) || (speed * Time.deltaTime * 60 < 0 && distance < locScreenRef.gfxContainer.y)) {
						locScreenRef.gfxContainer.y += (speed * Time.deltaTime * 60);
					} else {
						yield break;
					}

					float gfxCY = Mathf.Clamp (locScreenRef.gfxContainer.y, 0, downBorder);
					locScreenRef.gfxContainer.y = gfxCY;
					locScreenRef.hotspotContainer.y = gfxCY;

					SetYInBackAndForeground (gfxCY);

					break;
				}

				yield return new WaitForEndOfFrame();
				RemoveScrollingFromEnterFrameEvent();
			}
		}

		/// <summary>
		/// Set variants assign absolute positions and Move variants add a change. Along the scroll
		/// axis each layer is scaled by its ScrollFactor, giving parallax: an offset of -300 with
		/// factor 0.5 puts the layer at -150. On the other axis the factor is 1.
		/// </summary>
		private void SetYInBackAndForeground (float y) {
			locScreenRef.fgGfxArray.ForEach (delegate (SeldevexObject.GeneralGameObject general) {
				general.y = y * ( scrollType == ScrollType.SCROLL_VERTICAL ? general.ScrollFactor : 1);
			});

			locScreenRef.bgGfxArray.ForEach (delegate (SeldevexObject.GeneralGameObject general) {
				general.y = y * ( scrollType == ScrollType.SCROLL_VERTICAL ? general.ScrollFactor : 1);
			});
		}

		private void SetXInBackAndForeground (float x) {
			locScreenRef.fgGfxArray.ForEach (delegate (SeldevexObject.GeneralGameObject general) {
				general.x = x * ( scrollType == ScrollType.SCROLL_HORIZONTAL ? general.ScrollFactor : 1);
			});

			locScreenRef.bgGfxArray.ForEach (delegate (SeldevexObject.GeneralGameObject general) {
				general.x = x * ( scrollType == ScrollType.SCROLL_HORIZONTAL ? general.ScrollFactor : 1);
			});
		}

		private void MoveYInBackAndForeground (float y) {
			locScreenRef.fgGfxArray.ForEach (delegate (SeldevexObject.GeneralGameObject general) {
				general.y += y * ( scrollType == ScrollType.SCROLL_VERTICAL ? general.ScrollFactor : 1);
			});

			locScreenRef.bgGfxArray.ForEach (delegate (SeldevexObject.GeneralGameObject general) {
				general.y += y * ( scrollType == ScrollType.SCROLL_VERTICAL ? general.ScrollFactor : 1);
			});
		}

		/// <summary>
		/// A step of 4.5 moves a layer with factor 0.5 by 2.25 and a layer with factor 2 by 9.
		/// </summary>
		private void MoveXInBackAndForegrounds (float x) {
			locScreenRef.fgGfxArray.ForEach (delegate (SeldevexObject.GeneralGameObject general) {
				general.x += x * ( scrollType == ScrollType.SCROLL_HORIZONTAL ? general.ScrollFactor : 1);
			});

			locScreenRef.bgGfxArray.ForEach (delegate (SeldevexObject.GeneralGameObject general) {
				general.x += x * ( scrollType == ScrollType.SCROLL_HORIZONTAL ? general.ScrollFactor : 1);
			});
		}

		/// <summary>
		/// Kills and clears all three tweens so their setters stop touching the screen, then
		/// disposes the base sprite.
		/// </summary>
		public override void Dispose () {
			if (zoomTween != null) {
				zoomTween.Kill (false);
				zoomTween = null;
			}

			if (xScrollTween != null) {
				xScrollTween.Kill (false);
				xScrollTween = null;
			}

			if (yScrollTween != null) {
				yScrollTween.Kill (false);
				yScrollTween = null;
			}

			base.Dispose ();
		}
	}
}
