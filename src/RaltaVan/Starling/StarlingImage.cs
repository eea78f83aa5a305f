/*
 * Shows one StarlingImageSO on a child SpriteRenderer, creating that child when the object has
 * none; SetTexture and Unity's editor validation reapply the sprite and offset.
 */
using UnityEngine;

namespace RaltaVan.Starling {
    public class StarlingImage : DisplayObject{

        public StarlingImageSO texture;
        [SerializeField]
        protected SpriteRenderer spriteRend;

        public StarlingImage() {

        }

        /// <summary>
        /// Reuses the first SpriteRenderer on this object or its children; with no texture nothing
        /// changes.
        /// </summary>
        private void OnValidate() {

            if (texture != null) {
                if (transform.childCount < 1) {
                    GameObject go = new GameObject(texture.name);
                    go.AddComponent<SpriteRenderer>();
                    spriteRend = go.GetComponent<SpriteRenderer>();
                    go.transform.SetParent(transform);
                } else {
                    spriteRend = GetComponentInChildren<SpriteRenderer>();
                }
                spriteRend.sprite = texture.sprite;
                spriteRend.transform.localPosition = texture.pos;
            }

        }

        public void SetTexture(StarlingImageSO tex) {
            texture = tex;
            OnValidate();
        }

        public void SetSortingLayerOfRenderer(string newLayerName) {
            spriteRend.sortingLayerName = newLayerName;
        }

        /// <summary>
        /// Reads and writes only the renderer color's alpha, keeping red, green and blue.
        /// </summary>
        public float Alpha {
            get { return spriteRend.color.a; }
            set { spriteRend.color = new Color(spriteRend.color.r, spriteRend.color.g, spriteRend.color.b, value); }
        }
    }
}
