/*
 * An event that carries the ID of the dialogue option taken; the constructor passes the type and
 * bubbling flag to the base event with null as the third argument.
 */
using global::RaltaVan.Events;
using UnityEngine;

namespace RaltaVan.Interface
{
  public class DialogInterfaceEvent : RaltaVan.Events.Event
  {
    public const string DIALOGINTERFACE_CLOSE = "closeDialogIF";
    public const string DIALOGINTERFACE_PINHOLE_END = "pinholeEnd";
    public int takenDialogOption;

    public DialogInterfaceEvent(string type, int gOptionID, bool bubbles)
      : base(type, bubbles, null)
    {
      takenDialogOption = gOptionID;
    }
  }
}
