/*
 * Entry-point greeting of a dialog. Dialog keeps these in GreetingsArray and finds them by UID,
 * and that lookup also raises their talked count. It sets Activated from stored topic state.
 */
using UnityEngine;

using RaltaVan.GameState;

namespace RaltaVan.Dialog
{
    //=======================================================================================================
    /// <summary>
    /// DialogGreeting
    /// </summary>
    /// <example>How to create a DialogGreeting</example>
    /// <code>
    /// DialogGreeting sNewGreeting = DialogGreeting.CreateAndAdDialogGreeting (owner, givenId);
    /// ....
    /// </code>
    public class DialogGreeting : DialogGeneralElement
    {
        DialogGreeting(int gId)
        {

        }

        DialogGreeting()
        {
        }

        /// <summary>
        /// The constructors are private, so greetings come only from this factory, attached to
        /// owner.
        /// </summary>
        public static DialogGreeting CreateAndAdDialogGreeting(GameObject owner, int gId)
        {
            DialogGreeting sNewDialogGreeting = owner.AddComponent<DialogGreeting>();
            sNewDialogGreeting.UID = gId;
            // Starts at -1 instead of the int default 0, which a BlockID could equal.
            sNewDialogGreeting.JumpToBlockID = -1;
            return sNewDialogGreeting;
        }
    }
}
