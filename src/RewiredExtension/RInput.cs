namespace RewiredExtension
{
    public static class RInput
    {
        /// <summary>
        /// Rewired action ids that the code names; the other ids are written as numbers (up to 91)
        /// where they are used, so these follow on from 92.
        /// </summary>
        public enum PlayerAction
        {
            ShowHotspots = 92, ShowHotspotsInstant, ShowInventory, ShowMenu, ShowHints, NextHotspot, PrevHotspot, ActionButton, CancelButton, ChangeCharacter,
            Back, UISubmit, MenuLowerResButton, MenuHigherResButton, Yes, No, Interact, A
        }
    }
}
