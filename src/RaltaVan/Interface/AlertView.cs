/*
 * Alert view sprite exposing a message box image and a button for the interface.
 */
using UnityEngine;

using UnityEngine.UI;


namespace RaltaVan.Interface {
	public class AlertView : SeldevexSprite {
		public Image msgBox;
		
		public Button button;
		
		public void AddButton( string gText, Texture gTexture ){
			Debug.LogError("to be implemented");
		}
		
		public void ButtonClickHandler(){
			Debug.LogError("to be implemented");
		}
	}
}
