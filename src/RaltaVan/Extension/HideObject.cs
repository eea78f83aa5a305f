/*
 * Deactivates its game object once, in Awake, based on the build type and on which input version
 * SeldevexContainer reports.
 */
using UnityEngine;

namespace RaltaVan.Extension
{
    public class HideObject : MonoBehaviour
    {
        public bool hideOnRelease;
        public bool hideOnController;
        public bool hideOnMouse;
        public bool hideOnConsole;

        void Awake()
        {
            bool consoleHide = false;
            bool controllerHide = SeldevexContainer.GetTheSeldevex()
                                               .IsControllerVersion;

            if (SeldevexContainer.GetTheSeldevex()
                             .IsConsoleVersion)
            {
                consoleHide = true;
            }

            // In a non-debug build with hideOnRelease set, the object is hidden without checking
            // the other flags; in every other case the checks below run.
            if (!Debug.isDebugBuild && hideOnRelease)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // && binds tighter than ||, so each flag pairs with its own condition. For
                // example, a mouse version (controllerHide false) with hideOnMouse set is hidden,
                // even when hideOnConsole is clear.
                if (controllerHide && hideOnController || !controllerHide && hideOnMouse || consoleHide && hideOnConsole)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
