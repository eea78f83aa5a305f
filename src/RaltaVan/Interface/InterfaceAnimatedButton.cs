/*
 * Declares a sprite button with a MovieClip animation and highlighted, activated and switchable
 * flags. Its constructor, touch handler, trigger and state switch each log an error through
 * Debug.LogError.
 */
namespace RaltaVan.Interface
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.Starling;

    public class InterfaceAnimatedButton : SeldevexSprite
    {
        public MovieClip anim;
        private bool highlighted;
        public bool activated;
        public bool switchable;

        public InterfaceAnimatedButton()
        {
            Debug.LogError("to be implemented");
        }


        private void OnTouch(RaltaVan.Events.Event gEvent)
        {
            Debug.LogError("to be implemented");
        }

        private void Trigger()
        {
            Debug.LogError("to be implemented");
        }

        private void SwitchState()
        {
            Debug.LogError("to be implemented");
        }
    }
}
