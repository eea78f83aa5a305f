/*
 * Base for drawable state objects: current layer, scroll factor, on-screen flag, and a position
 * kept as three floats in a Vector3Serializer and exposed as a Vector3 through Position.
 */
using System;
namespace RaltaVan.GameState.Objects
{
	[System.Serializable]
	public class GFXObject : GameStateGeneralObject
	{
		public String CurrLayer;
		public float ScrollFactor;
		public bool OnScreen;
		private Vector3Serializer _position;

		public GFXObject (string gID = null, string gCurrLayer = null, bool gOS = false) : base(gID)
		{
			CurrLayer = gCurrLayer;
			_position = new Vector3Serializer ();
			Position = UnityEngine.Vector3.zero;
			OnScreen = gOS;
		}
        /// <summary>
        /// Both accessors go through the _position field, so the floats it holds are the only
        /// stored copy of the position.
        /// </summary>
        public UnityEngine.Vector3 Position
        {
            get
            {
                return _position.V3;
            }
            set
            {
                _position.V3 = value;
            }
        }

		public void SetCurrLayer(String gCurrLayer)
		{
			if (CurrLayer != null)
			{
				CurrLayer = null;
			}
			CurrLayer = gCurrLayer;
		}

		/// <summary>
		/// z is always set to 0 here; the Vector3 overload keeps all three components.
		/// </summary>
		public void SetCurrPos(int gX, int gY)
		{
			Position = new UnityEngine.Vector3 (gX, gY);
		}
        public void SetCurrPos(UnityEngine.Vector3 newPos)
        {
            Position = newPos;
        }
	}
}
