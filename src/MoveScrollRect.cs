/*
 * Scrolls a ScrollRect's content with two Rewired actions of player 0. Action 68 raises the
 * viewport's first child at ySpeed units per second, and action 67 lowers it, each by speed times
 * the frame time. The delegates are added in Awake and removed in OnDestroy with identical
 * arguments.
 */
using RewiredExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoveScrollRect : MonoBehaviour
{

    ScrollRect scrollRect;
    
    float hPos;
    float vPos;
    
    float ySpeed = 200;

    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        Rewired.ReInput.players.GetPlayer(0).AddInputEventDelegate(OnDPadDown, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonPressed, 68);
        Rewired.ReInput.players.GetPlayer(0).AddInputEventDelegate(OnDPadUp, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonPressed, 67);
    }

    public void OnDPadDown(Rewired.InputActionEventData data)
    {
        Move(ySpeed);
    }

    public void OnDPadUp(Rewired.InputActionEventData data)
    {
        Move(ySpeed *  -1);
    }

    void Move(float modificator)
    {
        // Only y changes. At 60 fps one event shifts the content by 200 / 60 ≈ 3.3 world units,
        // and nothing clamps it to the scroll bounds.
        scrollRect.viewport.GetChild(0).transform.position = new Vector2(scrollRect.viewport.GetChild(0).transform.position.x,
                                                                              scrollRect.viewport.GetChild(0).transform.position.y + (modificator * Time.deltaTime));
    }

    void OnDestroy()
    {
        Rewired.ReInput.players.GetPlayer(0).RemoveInputEventDelegate(OnDPadDown, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonPressed, 68);
        Rewired.ReInput.players.GetPlayer(0).RemoveInputEventDelegate(OnDPadUp, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonPressed, 67);
    }
}
