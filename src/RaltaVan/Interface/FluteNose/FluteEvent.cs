/*
 * Declares a flute hole event with press and release type names and a hole number. Its constructor
 * only logs an error, so the hole field and the type are never stored.
 */
using RaltaVan.Events;
using UnityEngine;

namespace RaltaVan.Interface.FluteNose
{
  public class FluteEvent : RaltaVan.Events.Event
  {
    public const string FLUTE_HOLE1_TRIGGER_PRESSED = "NoseHoleTriggered";
    public const string FLUTE_HOLE1_TRIGGER_RELEASED = "NoseHoleReleased";
    private int hole;

    public FluteEvent(string type, int gHole, bool gBubbles)
    {
      Debug.LogError( "to be implemented" );
    }
  }
}
