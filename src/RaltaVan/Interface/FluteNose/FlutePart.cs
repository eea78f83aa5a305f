/*
 * Image subclass that adds a sprite field and an activated flag.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RaltaVan.Interface.FluteNose
{
    public class FlutePart : Image
    {
        private Sprite selfTexture;
        public bool activated;
    }
}
