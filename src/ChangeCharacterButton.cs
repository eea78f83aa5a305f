/*
 * Shows one button per configured character on a location screen and lets the player switch to
 * another character with controller navigation. Start resolves charIDs into player objects;
 * SetCharacterButtons does the same if it runs first. SetCharacterButtons shows child i only for a
 * usable character and collects the visible buttons. StartSelection then registers a release
 * handler, pushes a dedicated input map, wires left/right navigation and selects the first button.
 * ChangePlayerCharacter, StopCharacterChange and EndSelection each clear change-character mode and
 * the UI selection, and undo SubscribeInput where the map was pushed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
using Rewired;
using RewiredExtension;
using RaltaVan;
using RaltaVan.LocationScreen;

#region Generic

public class ChangeCharacterButton : MonoBehaviour
{
    /// <summary>
    /// Entry i pairs with child i of this transform, so players[i] and the button at GetChild(i)
    /// share that index.
    /// </summary>
    public string[] charIDs;
    private PlayerSprite[] players;

    private List<Button> activePlayers;
    private RewiredStack stack;

    // Use this for initialization
    void Start ()
    {
	    players = new PlayerSprite[charIDs.Length];
	    for (int i = 0; i < charIDs.Length; i++)
	    {
	        players[i] = GameContainer.GetGC().ActLS.GetPlayerObjectByID(charIDs[i]);
	    }

	    activePlayers = new List<Button>();

        stack = RewiredStack.GetStack();
	}

	private void SubscribeInput()
	{
        // The release handler is registered before the map is pushed, and UnsubscribeInput
        // reverses both steps in the opposite order.
        RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, EndSelection, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, 91);
		stack.Push(InputMaps.CHARACTER_SWITCH_CONTROLS);
	}

	private void UnsubscribeInput()
	{
		stack.Pop();

        RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, EndSelection, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, 91);
    }

	/* Button Stuff
	 * 
	 * */

	public void SetCharacterButtons()
    {
        // Prepare players
        if (activePlayers == null)
        {
            activePlayers = new List<Button>();
        }
        else
        {
            activePlayers.Clear();
        }

	    if (players == null)
	    {
	        players = new PlayerSprite[charIDs.Length];
	        for (int i = 0; i < charIDs.Length; i++)
	        {
	            players[i] = GameContainer.GetGC().ActLS.GetPlayerObjectByID(charIDs[i]);
	        }
	    }

        for (int i = 0; i < players.Length; i++)
        {
            // A button stays visible only if its character exists, is not activation-locked, is
            // not the character already controlled, and no close-up is open. Hidden buttons also
            // leave the layout, so the remaining ones close up.
            if (players[i] != null && !players[i].ActivationLocked && GameContainer.GetGC().ActLS.actPlayer.objectID != players[i].objectID && !GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.IsInCloseUp)
            {
                transform.GetChild(i).GetComponent<Image>().enabled = true;
                transform.GetChild(i).GetComponent<LayoutElement>().ignoreLayout = false;
                activePlayers.Add(transform.GetChild(i).GetComponent<Button>());
            }
            else
            {
                transform.GetChild(i).GetComponent<Image>().enabled = false;
                transform.GetChild(i).GetComponent<LayoutElement>().ignoreLayout = true;
            }
        }
    }

    public void ChangePlayerCharacter(string charID)
    {
        GameContainer.GetGC().ActLS.actInterfaceManager.changeCharacterMode = false;

        GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(null);
        // Input is torn down only when the current stack element holds this map, so a call made
        // outside selection leaves the stack alone.
        if (stack.GetCurrentElement() != null && stack.GetCurrentElement().ContainsMap("StandAloneInputModule"))
        {
            UnsubscribeInput();
            GameContainer.GetGC().ActLS.actInterfaceManager.HideLowerInterfaceForInventory();
        }

        GameContainer.GetGC().ActLS.ChangePlayerCharacter(charID, true, false);
    }

    public bool StartSelection()
    {
        // With zero or one switchable character there is nothing to choose, so no input is pushed
        // and false is returned.
        if (activePlayers.Count > 1)
        {
            SubscribeInput();
            SetSelectionOrder();
            activePlayers[0].GetComponent<Button>().Select();
            return true;
        }

        return false;
    }

    private void SetSelectionOrder()
    {
        // Navigation is a struct, so each assignment to a button copies the current field values,
        // and reusing nav for three buttons gives each its own links. Counts other than two or
        // three leave navigation unchanged.
        Navigation nav;
        nav = new Navigation();
        nav.mode = Navigation.Mode.Explicit;

        if (activePlayers.Count == 2)
        {
            nav.selectOnRight = activePlayers[1];
            nav.selectOnLeft = activePlayers[0];

            foreach (Button button in activePlayers)
            {
                button.navigation = nav;
            }
        }
        if (activePlayers.Count == 3)
        {
            nav.selectOnLeft = null;
            nav.selectOnRight = activePlayers[1];
            activePlayers[0].navigation = nav;

            nav.selectOnLeft = activePlayers[0];
            nav.selectOnRight = activePlayers[2];
            activePlayers[1].navigation = nav;

            nav.selectOnLeft = activePlayers[1];
            nav.selectOnRight = null;
            activePlayers[2].navigation = nav;
        }
    }

    public void StopCharacterChange()
    {
        GameContainer.GetGC().ActLS.actInterfaceManager.changeCharacterMode = false;

        GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(null);
        if (stack.GetCurrentElement().ContainsMap("StandAloneInputModule"))
        {
            UnsubscribeInput();
            GameContainer.GetGC().ActLS.actInterfaceManager.HideLowerInterfaceForInventory();
        }
    }

    // Input Stuff
    private void EndSelection(InputActionEventData data)
    {
        GameContainer.GetGC().ActLS.actInterfaceManager.changeCharacterMode = false;

        GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(null);
        UnsubscribeInput();
        GameContainer.GetGC().ActLS.actInterfaceManager.HideLowerInterfaceForInventory();
    }
}

#endregion
