/*
 * Lets the plus marker start an item-on-hotspot combination at its own position, then, when the
 * started script finishes, show the tag bubble again at the touched interactive area if an
 * on-scene combination is still running.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Interface.TouchInterface;
using RaltaVan.Events;
using RaltaVan.Interface.Inventory;
using RaltaVan.Script;

public class PlusSign : MonoBehaviour {

    public void OnAction()
    {                
        // Subscribed before the combination call so the listener is already in place when any
        // script it starts finishes.
        GameContainer.GetGC().ActLS.ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", OnCombineScriptEnd);
        GameContainer.GetGC().ActLS.actInterfaceManager.HandleItemHotspotCombination((Vector2)transform.position);
    }

    private void OnCombineScriptEnd(ScriptEvent e)
    {
        GameContainer.GetGC().ActLS.ActScriptHandler.RemoveListener<ScriptEvent>("scriptFinished", OnCombineScriptEnd);
        if (GameContainer.GetGC().ActInterface.actItemCont.CombinigOnScene && GameContainer.GetGC().ActInterface.actItemCont.itemA != null)
        {
            GameContainer.GetGC().ActLS.actInterfaceManager.ShowTagBubbleAtGivenIA(GameContainer.GetGC().ActLS.TouchedIA);
        }
    }
}
