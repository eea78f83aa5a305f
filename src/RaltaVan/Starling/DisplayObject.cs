/*
 * Exposes the GameObject's active state and its local position and scale as single-axis
 * properties. Each axis setter builds a new vector that keeps the other two axes, since a
 * transform's vector components cannot be assigned one at a time.
 */
using UnityEngine;
using RaltaVan.Events;

using Button = UnityEngine.UI.Button;

namespace RaltaVan.Starling {
    public class DisplayObject : EventDispatcher {

        bool visible = true;

        public DisplayObject() {

        }

        /// <summary>
        /// The getter returns the cached flag, not activeSelf, so SetActive calls made elsewhere
        /// are not reflected; hiding deactivates the GameObject, which also stops its Update calls.
        /// </summary>
        public virtual bool Visible {
            get {
                return visible;
            }
            set {
                visible = value;
                gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Local coordinates, relative to the parent transform; the same holds for y, z and the
        /// scale properties.
        /// </summary>
        public float x {
            get {
                return transform.localPosition.x;
            }
            set {
                transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
            }
        }

        public float y {
            get {
                return transform.localPosition.y;
            }
            set {
                transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z);
            }
        }

        public float z {
            get {
                return transform.localPosition.z;
            }
            set {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, value);
            }
        }

        public float scaleX {
            get {
                return transform.localScale.x;
            }
            set {
                transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z);
            }
        }

        public float scaleY {
            get {
                return transform.localScale.y;
            }
            set {
                transform.localScale = new Vector3(transform.localScale.x, value, transform.localScale.z);
            }
        }
    }
}
