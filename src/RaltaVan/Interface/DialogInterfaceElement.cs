/*
 * A dialogue option button built from an icon, a filler and four border images, with a tag bubble
 * for its description. Init must run first: it loads the icon, attaches a nested Button subclass
 * that points back here, stores the manager and canvas group, and gives the border a randomly
 * chosen sprite variation. Keyboard or gamepad selection goes through that Button: selecting shows
 * the tag, highlights the frame and notifies the manager, and deselecting undoes this. A press
 * counts only while the pointer is inside. It then runs a half-second highlight coroutine that
 * ends by calling the manager's Pressed with this element.
 */
using System.Collections;
using RaltaVan.Interface.Dialog;
using RaltaVan.Interface.Inventory;
using RaltaVan.Localization;
using RaltaVan.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace RaltaVan.Interface
{
  public class DialogInterfaceElement : DialogInterfaceGeneralElement
  {
    public const string EVENT_SELECTEDANIM_FINISHED = "playedSelectedAnim";
    private Image[] composeObjects;
    public Image actDialogIcon;
    public string descText;
    public string iconID;
    public int optionID;
    public bool greyedOut = false;
    private bool disabled = false;
    public Image filler;
    public Image top;
    public Image left;
    public Image right;
    public Image bottom;
    public Sprite[] topImages;
    public Sprite[] bottomImages;
    public Sprite[] leftImages;
    public Sprite[] rightImages;
    private int tileWidth;
    private int rightTileStartX;
    public Vector2 middlePoint;
    [SerializeField]
    private TagBubble actTag;
    private SeldevexSprite gfxHolder;
    private bool timerActivated = false;
    private float timeToWait;
    private float passedTimeTillNow = 0.0f;
    private bool pointerInButton = false;
    public bool fresh = false;
    public int buttonWidth;
    public int buttonHeight;
    private SeldevexTimer myTimer;
    private DialogManager _manager;
    private CanvasGroup _myGroup;
    private MyButton _button;
    [SerializeField]
    private InterfaceElementTransAnim _animation;
	  
    /// <summary>
    /// Returns the Button added in Init, so it is null before Init has run.
    /// </summary>
    public UnityEngine.UI.Button Button
    {
      get { return _button; }
    }

    /// <summary>
    /// Forwards to the Button added in Init and needs that Button to exist.
    /// </summary>
    public UnityEngine.UI.Navigation Navigation
    {
      get { return _button.navigation; }
      set { _button.navigation = value; }
    }

    /// <summary>
    /// Sets nothing; a component built with AddComponent gets its state from Init.
    /// </summary>
    public DialogInterfaceElement(string gIconID, int gOptionID)
    {
    }

    private DialogInterfaceElement()
    {
    }

    /// <summary>
    /// Nested so it can reach the outer element's private canvas group; Outer must be set before
    /// any selection event arrives.
    /// </summary>
    private class MyButton : Button
    {
      public DialogInterfaceElement Outer { get; set; }
      private bool _pressed;

      public override void OnSelect(global::UnityEngine.EventSystems.BaseEventData eventData)
      {
        // While the group is not interactable, selection brings no tag, no highlight and no
        // manager callback.
        if(!Outer._myGroup.interactable)
          return;
        Outer.ShowTag();
        Outer.SetColor( ItemSlot.SLOT_HIGHLIGHT_COLOR );
        Outer.OnSelect();
      }

      public override void OnDeselect(global::UnityEngine.EventSystems.BaseEventData eventData)
      {
        Outer.HideTag();
        Outer.SetColor(ItemSlot.SLOT_COLOR);
        // SetColor has just reset the frame to the normal colour, so the grey look is lost. The
        // flag is cleared first because GreyOut does nothing while greyedOut is true.
        if (Outer.greyedOut)
        {
          Outer.greyedOut = false;
          Outer.GreyOut();
        }
      }
	}

    public InterfaceElementTransAnim Animation { get { return _animation; } }

    /// <summary>
    /// Adds the component and calls Init without a group or manager, so both stay null.
    /// </summary>
    public static DialogInterfaceElement CreateAndAddDialogInterfaceElement(
      GameObject owner, string gIconID, int gOptionID)
    {
      DialogInterfaceElement element = owner.AddComponent<DialogInterfaceElement>();
      element.Init( gIconID, gOptionID );
      return element;
    }

    public void Init( string gIconID, int gOptionID, CanvasGroup myGroup = null, DialogManager manager = null )
    {
      iconID = gIconID;
      optionID = gOptionID;
      actDialogIcon.sprite = InterfaceGlobalData.GetSharedGameDataInstance().GetDialogTexture(gIconID);
      actDialogIcon.SetNativeSize();
      fresh = false;
      // A second Init destroys the earlier Button before adding a new one, so Buttons don't pile
      // up on the object.
      if (_button)
        Destroy(_button);
      _button = gameObject.AddComponent<MyButton>();
      _button.Outer = this;
      _manager = manager;
      _myGroup = myGroup;
      // The integer overload excludes its upper bound, giving 0 to 6. Each of the four sprite
      // arrays therefore needs at least seven entries.
      int variation = Random.Range(0, 7);
      // Order is filler, top, bottom, left, right; the filler keeps its own sprite and only the
      // four borders get the variation.
      composeObjects = new Image[5];
      composeObjects[0] = filler;
      composeObjects[1] = top;
      composeObjects[1].sprite = topImages[variation];
      composeObjects[2] = bottom;
      composeObjects[2].sprite = bottomImages[variation];
      composeObjects[3] = left;
      composeObjects[3].sprite = leftImages[variation];
      composeObjects[4] = right;
      composeObjects[4].sprite = rightImages[variation];
      foreach (Image image in composeObjects)
        image.SetNativeSize();
    }

    /// <summary>
    /// Updates the visible bubble and the stored text together.
    /// </summary>
    public void SetDescriptionText(string gString)
    {
      actTag.SetTagBubble( gString );
      descText = gString;
    }

    /// <summary>
    /// Presses are ignored unless OnPointerEnter was the last pointer callback.
    /// </summary>
    public void Pressed()
    {
      if( !pointerInButton )
        return;
      if( _myGroup )
      {
        // Setting interactable to false makes a press count only once until the group is enabled
        // again. Without a group, every press starts its own coroutine.
        if( _myGroup.interactable )
        {
          _myGroup.interactable = false;
          StartCoroutine( StartSelectedAnim() );
        }
      }
      else
        StartCoroutine( StartSelectedAnim() );
    }

    public void OnSelect()
    {
      _manager.OnDialogueOptionSelected( this );
    }

    public void ButtonDown()
    {
      if(!_myGroup.interactable)
        return;
      // Shrinks the button to 90% of its size while held; ButtonUp restores it.
      transform.localScale = Vector3.one*0.9f;
    }

    public void ButtonUp()
    {
      if(!_myGroup.interactable)
        return;
      transform.localScale = Vector3.one;
    }

    public void ButtonClick()
    {
      ButtonDown();
      // The release is scheduled by method name 0.2 seconds later, and it only takes effect if the
      // group is still interactable then.
      Invoke("ButtonUp",0.2f);
    }

    public void ShowTag()
    {
      if(!_myGroup.interactable)
        return;
      actTag.gameObject.SetActive( true );
    }

    public void HideTag()
    {
      actTag.gameObject.SetActive( false );
    }

    /// <summary>
    /// Shows the activated colour for 0.5 seconds, then restores the normal colour, hides the tag
    /// and hands the element to the manager. When Pressed started it with a group, interactable is
    /// already false, so ShowTag returns without showing the tag.
    /// </summary>
    public IEnumerator StartSelectedAnim()
    {
      SetColor( ItemSlot.SLOT_ACTIVATED_COLOR );
      ShowTag();
      yield return new WaitForSeconds( 0.5f );
      SetColor( ItemSlot.SLOT_COLOR );
      HideTag();
      _manager.Pressed(this);
    }

    /// <summary>
    /// Sets the frame to the slot colour at alpha 0.5 and the icon at alpha 0.6. Returns true only
    /// on the call that changes the state; later calls return false until the flag is cleared.
    /// </summary>
    public bool GreyOut()
    {
      if (!greyedOut)
      {
        greyedOut = true;
        Color col = ItemSlot.SLOT_COLOR;
        col.a = 0.5f;
        Color iconCol = ItemSlot.SLOT_COLOR;
        iconCol.a = 0.6f;
        SetColor(col);
        actDialogIcon.color = iconCol;
        return true;
      }
      return false;
    }

    private void SetDisabled(bool gDisable)
    {
      Debug.LogError( "to be implemented" );
    }

    /// <summary>
    /// Colours the frame parts only; the icon keeps whatever colour GreyOut gave it.
    /// </summary>
    private void SetColor(Color gColor)
    {
      for (int index = 0; index < composeObjects.Length; ++index)
        composeObjects[index].color = gColor;
      filler.color = gColor;
    }

    /// <summary>
    /// Gives an x offset for border part type 1 to 4 under variation 1 to 7; types 2 and 3 always
    /// give 0. For example, variation 5 with type 1 returns 14. Variation 0, which Init can pick,
    /// and any other pair not listed fall through to 0.
    /// </summary>
    private int GetXoffsetForPart(int type, int vartiation)
    {
      switch (vartiation)
      {
        case 1:
          if (type == 1)
            return 10;
          if (type == 2)
            return 0;
          if (type == 3)
            return 0;
          if (type == 4)
            return 12;
          break;
        case 2:
          if (type == 1)
            return 13;
          if (type == 2)
            return 0;
          if (type == 3)
            return 0;
          if (type == 4)
            return 12;
          break;
        case 3:
          if (type == 1)
            return 11;
          if (type == 2)
            return 0;
          if (type == 3)
            return 0;
          if (type == 4)
            return 11;
          break;
        case 4:
          if (type == 1)
            return 10;
          if (type == 2)
            return 0;
          if (type == 3)
            return 0;
          if (type == 4)
            return 12;
          break;
        case 5:
          if (type == 1)
            return 14;
          if (type == 2)
            return 0;
          if (type == 3)
            return 0;
          if (type == 4)
            return 12;
          break;
        case 6:
          if (type == 1)
            return 11;
          if (type == 2)
            return 0;
          if (type == 3)
            return 0;
          if (type == 4)
            return 11;
          break;
        case 7:
          if (type == 1)
            return 13;
          if (type == 2)
            return 0;
          if (type == 3)
            return 0;
          if (type == 4)
            return 12;
          break;
      }
      return 0;
    }
	  
    /// <summary>
    /// Pointer enter and exit keep the flag that Pressed checks.
    /// </summary>
    public void OnPointerEnter()
    {
      pointerInButton = true;
    }

    public void OnPointerExit()
    {
      pointerInButton = false;
    }
  }
}
