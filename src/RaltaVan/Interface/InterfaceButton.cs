/*
 * Drives a tappable button. Pointer down shrinks it to 0.9 scale, and pointer up restores it, then
 * either toggles its activated state with a tint change or, when not switchable, only fires. Both
 * paths dispatch the same non-bubbling trigger event, so listeners read activated to tell the
 * state.
 */
namespace RaltaVan.Interface
{
    using UnityEngine;
    using UnityEngine.UI;
    using RaltaVan.Events;

    public class InterfaceButton : SeldevexSprite
    {
        public Image buttonTexture;
        private bool highlighted;
        public  bool activated;
        public bool switchable;
        private Color _normalColor;
        private Color _activatedColor;

        public InterfaceButton()
        {
        }

        void Awake()
        {
            InitContainer();
            _normalColor = new Color(0.466666669f, 0.419607848f, 0.345098048f);
            _activatedColor = new Color(0.8039216f, 0.7215686f, 0.572549045f);
            
            buttonTexture.color = _normalColor;
            activated = false;
            // Since Awake sets this to true, PointerUp reaches Trigger only if other code clears
            // switchable afterwards.
            switchable = true;
        }

        private void OnTouch(RaltaVan.Events.Event gEvent)
        {

        }

        public void PointerDown()
        {
            // A repeated pointer down leaves the button at 0.9 scale rather than shrinking it
            // again.
            if (highlighted) return;
            highlighted = true;
            scaleX = scaleY = 0.9f;
        }

        public void PointerUp()
        {
            if (highlighted)
            {
                highlighted = false;
                scaleX = scaleY = 1;
            }

            // This runs on every pointer up, even one with no preceding pointer down.
            if (switchable)
            {
                SwitchState();
            }
            else
            {
                Trigger();
            }
        }

        private void Trigger()
        {
            var newEvent = new InterfaceButtonEvent(InterfaceButtonEvent.INTERFACE_BUTTON_TRIGGER, false);
            DispatchEvent(newEvent);
        }

        private void SwitchState()
        {
            activated = !activated;
            buttonTexture.color = activated ? _activatedColor : _normalColor;
            var newEvent = new InterfaceButtonEvent(InterfaceButtonEvent.INTERFACE_BUTTON_TRIGGER, false);
            DispatchEvent(newEvent);
        }
    }
}
