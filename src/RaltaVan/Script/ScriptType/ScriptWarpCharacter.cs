using UnityEngine;

namespace RaltaVan.Script.ScriptType
{
	/// <summary>
	/// Puts character charID at (destX, destY), in device-independent units like entry points. A
	/// scale of 0 (none given) takes the walk area's scale at the new position.
	/// </summary>
	public class ScriptWarpCharacter : ScriptStep
	{
		private string charID;
		private int destX;
		private int destY;
		private float scale;

		public static ScriptWarpCharacter CreateAndAddScriptWarpCharacter(GameObject owner, string gCharID, int gDestX, int gDestY, float gScale)
		{
			ScriptWarpCharacter sc = owner.AddComponent<ScriptWarpCharacter>();
			sc.charID = gCharID;
			sc.destX = gDestX;
			sc.destY = gDestY;
			sc.scale = gScale;
			return sc;
		}

		public override bool ExecuteStep()
		{
			RaltaVan.LocationScreen.LocationScreen ls = GameContainer.GetGC().ActLS;
			RaltaVan.LocationScreen.PlayerSprite ps = ls.GetPlayerObjectByID(charID);
			ps.x = Mathf.Round(destX * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
			ps.y = Mathf.Round(destY * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
			if (scale > 0)
			{
				ps.SetScaleToValue(scale);
			}
			else
			{
				ls.SetCharacterScaleAtCharacterPos(charID);
			}
			StepCompleted();
			return true;
		}
	}
}
