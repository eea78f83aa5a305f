/*
 * Groups a character's MovieClip layers. Setup allocates the slot array, AddLayer parents and
 * pauses each clip in a 1-based slot, and PlayAnim registers every clip with the StageJuggler
 * before starting them all.
 */
using RaltaVanCore.Seldevex;
using RaltaVan.LocationScreen;
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

namespace RaltaVan.Screen.StartScreen
{
	public class ScrollingScreenCharacter : SeldevexSprite
	{
		[SerializeField]
		private MovieClip[] layers;


		public ScrollingScreenCharacter() : base()
		{
		}
		
		public static ScrollingScreenCharacter CreateAndAddSSChar(GameObject owner)
		{				
			ScrollingScreenCharacter ssChar = owner.AddComponent<ScrollingScreenCharacter>();
			ssChar.InitContainer ();
			return ssChar;
		}
		
		public void Setup(int count)
		{
			layers = new MovieClip[count];
		}
		
		public void PlayAnim()
		{
			foreach(MovieClip mc in layers)
			{
				GameObject.FindGameObjectWithTag (GameObjectEnums.STAGEJUGGLER.getString()).GetComponent<StageJuggler>().Add(mc);
			}
			
			foreach(MovieClip mc in layers)
			{
				mc.Play();
			}
		}
		
		public override void Dispose ()
		{
		}
		
		public void AddLayer(MovieClip gMC, int pos)
		{
			this.AddChild(gMC.gameObject, false);
			gMC.Pause();
			// pos is 1-based: pos 1 fills layers[0], and a pos of 0 or above the Setup count
			// throws.
			layers[pos-1] = gMC;
		}
		
	}
}
