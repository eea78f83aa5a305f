using System.Collections.Generic;


namespace RaltaVan.Dialog
{
    /// <summary>
    /// A plain class, not a component, so blocks are made with new; each owns its nested blocks,
    /// exits and options.
    /// </summary>
    public class DialogBlock
    {
        /// <summary>
        /// acts like a foldout. Each block can only be accessed by One DialogOption
        /// </summary>
        public List<DialogBlock> DialogBlocks;

        /// <summary>
        /// The exits
        /// </summary>
        public List<DialogExitOption> DialogExits;
        
        /// <summary>
        /// Initial Options
        /// </summary>
        public List<DialogOption> DialogOptions;

        public int FatherID;

        /// <summary>
        /// The ID.
        /// </summary>
        public int BlockID;

        /// <summary>
        /// weather or not this DialogBlock has a father 
        /// this should normally be true. Only for the head 
        /// this should be false
        /// </summary>
        public bool HasFather;

        /// <summary>
        /// All three lists start empty so the lookups below can run on a new block without null
        /// checks.
        /// </summary>
        public DialogBlock(int givenID, bool gHasFather, int gFatherID)
        {
            this.BlockID = givenID; 
            this.HasFather = gHasFather;
            this.FatherID = gFatherID;
            this.DialogBlocks = new List<DialogBlock>();
            this.DialogExits = new List<DialogExitOption>();
            this.DialogOptions = new List<DialogOption>();
        }

        /// <summary>
        /// Returns the option with the given id that follows the option with the given count.
        /// </summary>
        /// <returns>The following option.</returns>
        /// <param name="gID">Identifier.</param>
        /// <param name="givenCount">Given count.</param>
        public DialogOption CountFunction(int gID, int givenCount)
        {
            DialogOption actOption = this.GetDialogWithIdAndCount(gID, givenCount);

            for (var i = 0; i < this.DialogOptions.Count; i++)
            {
                DialogOption option = this.DialogOptions[i];
                if (option.UID == gID && option.Count == actOption.Count + 1)
                {
                    return option;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the dialog with identifier.
        /// </summary>
        /// <returns>The dialog with identifier.</returns>
        /// <param name="id">Identifier.</param>
        public DialogOption GetDialogWithId(int id)
        {
            for (var i = 0; i < this.DialogOptions.Count; i++)
            {
                if (this.DialogOptions[i].UID == id)
                {
                    return this.DialogOptions[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the dialog with identifier and count.
        /// </summary>
        /// <returns>The dialog with identifier and count.</returns>
        /// <param name="id">Identifier.</param>
        /// <param name="count">Count.</param>
        public DialogOption GetDialogWithIdAndCount(int id, int count)
        {
            for (var i = 0; i < this.DialogOptions.Count; i++)
            {
                if (this.DialogOptions[i].UID == id && this.DialogOptions[i].Count == count)
                {
                    return this.DialogOptions[i];
                }
            }
            return null;
        }

        public DialogExitOption GetExitOptionWithId(int id)
        {
            for (int i = 0; i < this.DialogExits.Count; i++)
            {
                if (this.DialogExits[i].UID == id)
                {
                    return this.DialogExits[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Sets the state of the active.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="state">If set to <c>true</c> state.</param>
        public bool SetActiveStateOfOptionsWithID(int id, bool state)
        {
            bool found = false;
            for (int i = 0; i < this.DialogOptions.Count; i++)
            {
                if (this.DialogOptions[i].UID == id)
                {
                    this.DialogOptions[i].Activated = state;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Like the activation setter, this changes all options sharing the UID and returns whether
        /// any matched.
        /// </summary>
        public bool SetGreyStateOfOptionsWithId(int id, bool state)
        {
            bool found = false;
            for (int i = 0; i < this.DialogOptions.Count; i++)
            {
                if (this.DialogOptions[i].UID == id)
                {
                    this.DialogOptions[i].GreyedOut = state;
                    found = true;
                }
            }
            return found;
        }
    }
}
