/*
 * Marks an interactive point on screen. SetHotspot places a glow image at the point and picks a
 * circle or arrow animation by type, and StartAnimation and EndAnimation fade that glow in and
 * out. EndAnimation deactivates the object once its fade ends, unless the animation was restarted
 * in the meantime. The highlight calls swap the glow's color, and a static extension orders two
 * hotspots by their distance from an origin.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RaltaVan.Interface
{
    public class Hotspot : MonoBehaviour
    {
        public Animator ani;
        private Image glow;
        public Vector2 poi;
        public Color glowColor = new Color(1, 1, 0.5f, 1);
        private int device;
        private bool animating;
        public HotspotType highlightID;
        private Color originalColor = Color.white;
        public bool activated;
        public string interactiveAreaID;
        private float hsAlpha;
        private Tweener glowTweener;

        private void Awake()
        {
            // Caches the first Animator and Image found on this object or its children; SetHotspot
            // and the animation methods need both to be present.
            this.ani = GetComponentInChildren<Animator>();
            this.glow = GetComponentInChildren<Image>();
        }

        public void SetHotspot(Vector2 actPoi, int gDevice, HotspotType gHighlightID)
        {
            this.poi = actPoi;
            this.device = gDevice;
            this.highlightID = gHighlightID;
            // Unknown types are logged and fall back to the circle animation.
            switch (this.highlightID) {
                case HotspotType.NORMAL:
                    this.ani.SetTrigger("circle");
                    break;
                case HotspotType.EXIT:
                    this.ani.SetTrigger("arrow");
                    break;
                default:
                    Debug.Log("ERROR: Not recognized Hotspot Type ID ");
                    this.ani.SetTrigger("circle");
                    break;

            }
            // Keeps the glow's authored color for EndHighlight, then makes the glow fully
            // transparent until StartAnimation.
            var c = this.originalColor = this.glow.color;
            c.a = 0;
            this.glow.color = c;
            this.glow.rectTransform.anchoredPosition = this.poi;

            this.activated = true;
            // Resting glow alpha that the fade-in ends at and that EndHighlight restores.
            this.hsAlpha = 0.7f;
        }

        public void SetActiveState(bool gState)
        {
            this.activated = gState;
        }

        public void StartAnimation()
        {
            // The animating flag makes repeated calls do nothing. The color alpha is set to 1
            // while CrossFadeAlpha tweens the canvas renderer alpha to 0.7 over 0.4 s; the two
            // alphas multiply on screen.
            if (!this.animating)
            {
                this.animating = true;
				if (this.highlightID == HotspotType.EXIT) 
				{
					this.ani.SetTrigger ("arrow");
				} 
				else 
				{
					this.ani.SetTrigger ("circle");
				}
                var c = this.glow.color;
                c.a = 1;
                this.glow.color = c;
                this.glow.CrossFadeAlpha(this.hsAlpha, 0.4f, false);
            }
        }

        public void EndAnimation()
        {
            if (this.animating)
            {
                this.animating = false;
                this.glow.CrossFadeAlpha(0f, 0.4f, false);
                // Deactivate is invoked by name after the same 0.4 s as the fade. If
                // StartAnimation runs again within that time, Deactivate sees animating and leaves
                // the object active.
                Invoke("Deactivate", 0.4f);
            }
        }
        /// <summary>
        /// Uses the highlight color; while animating, its alpha is forced to 1, otherwise
        /// glowColor's own alpha applies.
        /// </summary>
        public void StartHighlight()
        {
            var c = this.glowColor;

            if (this.animating)
            {
                c.a = 1;
            }

            this.glow.color = c;
        }

        /// <summary>
        /// Returns to the color saved in SetHotspot, with the resting alpha.
        /// </summary>
        public void EndHighlight()
        {
            var c = this.originalColor;
            if (this.animating)
            {
                c.a = this.hsAlpha;
            }
            else
            {
                c.a = this.hsAlpha;
            }

            this.glow.color = c;
        }

        private void ResetGlow()
        {
            Debug.LogError("to be implemented");
        }

        public void SetInteractiveAreaID(string gIAID)
        {
            this.interactiveAreaID = gIAID;
        }

        private void Deactivate()
        {
            if (this.animating)
            {
                return;
            }
            this.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            if (this.glowTweener != null && !this.glowTweener.IsComplete())
            {
                this.glowTweener.Kill();
            }
        }
    }

    public static class HotspotExtensions
    {
        /// <summary>
        /// Compares squared distances, which keeps the same ordering without a square root, and
        /// returns +1, -1 or 0, so it can serve as a comparison for List.Sort. Example: from origin
        /// (0,0), poi (3,4) gives 25 and poi (1,1) gives 2, so the result is +1.
        /// </summary>
        public static int IsFartherAwayFrom(this Hotspot hotspot1, Hotspot hotspot2, Vector2 origin)
        {
            var result = 0;

            var distance1 = (hotspot1.poi - origin).sqrMagnitude;

            var distance2 = (hotspot2.poi - origin).sqrMagnitude;

            if (distance1 > distance2)
            {
                result = +1;
            }
            else if (distance1 < distance2)
            {
                result = -1;
            }

            return result;
        }
    }
}
