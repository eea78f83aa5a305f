/*
 * Declares the go-up button the dialog manager shows and hides; its touch and state handlers only
 * log an error.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Interface;

namespace RaltaVan.Interface 
{
	public class DialogGoUpButton : DialogInterfaceGeneralElement
	{
		private Image icon;
		
		private bool highlighted = false;
		
		private bool activated = false;
		
		void OnTouch (Event TouchEvent)
		{
		    Debug.LogError("to be implemented");  
		}
		
		private void SwitchState()
		{
			Debug.LogError("to be implemented");  
		}
	}
}
