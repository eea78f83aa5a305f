/*
 * Shows one ring symbol as four stacked sprites from a texture atlas, one per display status,
 * keeping at most the sprite for MyStatus visible. The factory prepares the child container before
 * InitSymbol adds the sprites. SetStatus then moves between states and writes a flag to shared
 * game data whenever a glowing or shining symbol falls back to glimming.
 */
using UnityEngine;
using RaltaVan.GameState;
using RaltaVan.Starling;


namespace RaltaVan.SeldevexObject 
{
	/// <summary>
	/// Symbol is part of a robring and has different statuses
	/// </summary>
	public class Symbol : SeldevexSprite {
		
		public enum Status {
			InActive = 0,
			Glimming = 1,
			Glowing = 2,
			Shining = 3,
			Joyment = 4
		}
		
		public Status MyStatus;
		public int ID;
		
		private StarlingImage inactiveSprite;
		private StarlingImage glimmingSprite;
		private StarlingImage glowingSprite;
		private StarlingImage shiningSprite;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Symbol"/> class.
		/// </summary>
		public Symbol() {
		}
		
		
		/// <summary>
		/// Creates and add co symbol.
		/// </summary>
		/// <returns>
		/// The and add co symbol.
		/// </returns>
		/// <param name='go'>
		/// Go.
		/// </param>
		/// <param name='number'>
		/// Number.
		/// </param>
		/// <param name='atlas'>
		/// Atlas.
		/// </param>
		/// <param name='status'>
		/// Status.
		/// </param>
		public static Symbol CreateAndAddSymbol(GameObject go, int number, TextureAtlas atlas, string status) {
			var co = go.AddComponent<Symbol>();
			co.InitContainer();
			co.InitSymbol(number, atlas, status);
			return co;
		}
		
		/// <summary>
		/// Inits the symbol.
		/// </summary>
		/// <param name='number'>
		/// Number.
		/// </param>
		/// <param name='gTextureAtlas'>
		/// G texture atlas.
		/// </param>
		public void InitSymbol(int number, TextureAtlas gTextureAtlas, string gStatus) {
			var textureAtlas = gTextureAtlas;

			// A non-empty status must be a number, e.g. "2" gives Glowing; 4 (Joyment) has no
			// sprite, so all four stay hidden.
			if (string.IsNullOrEmpty(gStatus))
			{
				MyStatus = Status.InActive;
			}
			else
			{
				MyStatus = (Status) int.Parse(gStatus);
			}

			ID = number;

			inactiveSprite = (new GameObject ("InActiveSprite")).AddComponent<StarlingImage> ();
			// Texture names join the state index and the symbol number, e.g. number 5 in the
			// glowing state uses GFX_14.Robring_2_5.
			inactiveSprite.SetTexture (textureAtlas.GetTexture ("GFX_14.Robring_0_" + number));
			AddChild (inactiveSprite.gameObject, false);
			inactiveSprite.Visible = false;

			glimmingSprite = (new GameObject ("GlimmingSprite")).AddComponent<StarlingImage> ();
			glimmingSprite.SetTexture (textureAtlas.GetTexture ("GFX_14.Robring_1_" + number));
			AddChild (glimmingSprite.gameObject, false);
			glimmingSprite.Visible = false;

			glowingSprite = (new GameObject ("GlowingSprite")).AddComponent<StarlingImage> ();
			glowingSprite.SetTexture (textureAtlas.GetTexture ("GFX_14.Robring_2_" + number));
			AddChild (glowingSprite.gameObject, false);
			glowingSprite.Visible = false;

			shiningSprite = (new GameObject ("ShiningSprite")).AddComponent<StarlingImage> ();
			shiningSprite.SetTexture (textureAtlas.GetTexture ("GFX_14.Robring_3_" + number));
			AddChild (shiningSprite.gameObject, false);
			shiningSprite.Visible = false;

			
			switch (MyStatus) {
			case Status.InActive:
				inactiveSprite.Visible = true;
				break;
			case Status.Glimming:
				glimmingSprite.Visible = true;
				break;
			case Status.Glowing:
				glowingSprite.Visible = true;
				break;
			case Status.Shining:
				shiningSprite.Visible = true;
				break;
			}
		}
		
		/// <summary>
		/// Sets the status.
		/// </summary>
		/// <param name='gStat'>
		/// G stat.
		/// </param>
		public void SetStatus(Status gStat) {
			// From InActive or Glimming only a Shining or Glowing request takes effect; other
			// requests are ignored. From Glowing or Shining any different request drops to
			// Glimming rather than to the requested state, e.g. Shining asked for Glowing ends as
			// Glimming. Joyment never changes.
			switch (MyStatus) {
			case Status.InActive:
				switch (gStat) {
				case Status.Shining:
					inactiveSprite.Visible = false;
					shiningSprite.Visible = true;
					MyStatus = gStat;
					break;
				case Status.Glowing:
					inactiveSprite.Visible = false;
					glowingSprite.Visible = true;
					MyStatus = gStat;
					break;
				}
				break;
			case Status.Glimming:
				switch (gStat) {
				case Status.Shining:
					glimmingSprite.Visible = false;
					shiningSprite.Visible = true;
					MyStatus = gStat;
					break;
				case Status.Glowing:
					glimmingSprite.Visible = false;
					glowingSprite.Visible = true;
					MyStatus = gStat;
					break;
				}
				break;
			case Status.Glowing:
				if (gStat != Status.Glowing) {
					glowingSprite.Visible = false;
					glimmingSprite.Visible = true;
					// Stores "1" under "glowSymbol" plus the ID, e.g. glowSymbol3 for ID 3, in the
					// shared game data.
					GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("glowSymbol" + ID, "1");
					MyStatus = Status.Glimming;
				}
				break;
			case Status.Shining:
				if (gStat != Status.Shining) {
					shiningSprite.Visible = false;
					glimmingSprite.Visible = true;
					GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("glowSymbol" + ID, "1");
					MyStatus = Status.Glimming;
				}
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Children are deactivated first; each sprite is then disposed, its GameObject destroyed
		/// and the field nulled, so a second Dispose skips it.
		/// </summary>
		public override void Dispose() {
			RemoveChildren();
			
			if (inactiveSprite != null) {
				inactiveSprite.Dispose();
				Destroy(inactiveSprite.gameObject);
				inactiveSprite = null;
			}
			
			if (glimmingSprite != null) {
				glimmingSprite.Dispose();
				Destroy(glimmingSprite.gameObject);
				glimmingSprite = null;
			}
			
			if (glowingSprite != null) {
				glowingSprite.Dispose();
				Destroy(glowingSprite.gameObject);
				glowingSprite = null;
			}
			
			if (shiningSprite != null) {
				shiningSprite.Dispose();
				Destroy(shiningSprite.gameObject);
				shiningSprite = null;
			}
			
			base.Dispose();
		}
	}
}
