/*
 * Lazily creates one shared object that loads four sprite atlases from Resources in its
 * constructor and finds sprites in them by name. GetSharedGameDataInstance builds the instance on
 * its first call and returns the same one afterwards. Each lookup scans its array in order and
 * returns the first sprite whose name matches. If none matches, it logs an error and returns null.
 */
using UnityEngine;

namespace RaltaVan.Interface
{
	public class InterfaceGlobalData
	{
		[Header("Device")]
		public int device;
		public bool gameRunning;
		
		[Header("Texture atlases")]
		public Sprite[] actTextureAtlas;
		public Sprite[] itemTextureAtlas;
		public Sprite[] fluteTextureAtlas;
		public Sprite[] dialogIconTextureAtlas;
		
		private static InterfaceGlobalData sharedGameDataInstance;
		
		public InterfaceGlobalData()
		{
			// This check only logs; construction still goes ahead, and the static field keeps
			// pointing at the first instance.
			if (sharedGameDataInstance != null) Debug.LogError("Only one Singleton instance should be instantiated");

			itemTextureAtlas = Resources.LoadAll<Sprite>("Graphics/Interface/Icons/Items/AT_IT_01_HD");
			dialogIconTextureAtlas = Resources.LoadAll<Sprite>("Graphics/Interface/Icons/Dialogs/AT_D_01_HD");
			fluteTextureAtlas = Resources.LoadAll<Sprite>("Graphics/Interface/FluteNose/Nose_Interface_HD");
			actTextureAtlas = Resources.LoadAll<Sprite>("Graphics/Interface/Atlas_Interface_HD");
		}

		public static InterfaceGlobalData GetSharedGameDataInstance()
		{
			if (sharedGameDataInstance == null)
			{
				sharedGameDataInstance = new InterfaceGlobalData();
			}
			return sharedGameDataInstance;
		}

		public Sprite GetItemTexture(string id)
		{
			for (var i = 0; i < itemTextureAtlas.Length; i++)
			{
				// The id gets a "GFX_" prefix, so id "12" matches a sprite named "GFX_12".
				if(itemTextureAtlas[i].name == ("GFX_" + id)){
					return itemTextureAtlas[i];
				}
			}
			Debug.LogError("Can't find a sprite named: \"GFX_IT_" + id + "\" in the Item icons atlas");
			return null;
		}

		public Sprite GetDialogTexture(string id)
		{
			for (var i = 0; i < dialogIconTextureAtlas.Length; i++)
			{
				// Unlike item lookup, the id is compared unchanged, with no prefix added.
				if(dialogIconTextureAtlas[i].name == id){
					return dialogIconTextureAtlas[i];
				}
			}
			Debug.LogError("Can't find a sprite named: \"GFX_D_" + id + "\" in the Dialog icons atlas");
			return null;
		}

		public Sprite GetFluteTexture(string name)
		{
			for (var i = 0; i < fluteTextureAtlas.Length; i++)
			{
				if(fluteTextureAtlas[i].name == name){
					return fluteTextureAtlas[i];
				}
			}
			Debug.LogError("Can't find a sprite named: \"" + name + "\" in the FluteNose icons atlas");
			return null;
		}

		public Sprite GetInterfaceTexture(string name)
		{
			for (var i = 0; i < actTextureAtlas.Length; i++)
			{
				if( actTextureAtlas[i].name == name ){
					return actTextureAtlas[i];
				}
			}
			Debug.LogError("Can't find a sprite named: \"" + name + "\" in the Interface icons atlas");
			return null;
		}
	}
}
