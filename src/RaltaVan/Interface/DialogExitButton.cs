/*
 * Gives press feedback for the dialog exit button. Pressing shrinks the icon to 90% scale;
 * releasing restores the scale and toggles its tint.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RaltaVan.Interface 
{
	public class DialogExitButton : DialogInterfaceGeneralElement
	{
		private Image icon;
		
		private bool highlighted = false;
		
		private bool activated = false;
		
		void Awake()
		{
			icon = GetComponent<Image>();
		}
		
		void OnTouch (Event TouchEvent)
		{
		    Debug.LogError("to be implemented");  
		}
		
		public void OnButtonDown()
		{
			if(!highlighted)
			{
				highlighted = true;
		    	icon.rectTransform.localScale = Vector3.one * 0.9f;
		    }
		}
		
		public void OnButtonUp()
		{
			if(highlighted)
			{
				highlighted = false;
				icon.rectTransform.localScale = Vector3.one;
			}
			
			SwitchState();
		}
		
		/// <summary>
		/// Each release flips activated between the light and the dark tint.
		/// </summary>
		private void SwitchState()
		{
			activated = !activated;
		
			
			if(activated)
			{
				icon.color = new Color(0.803f, 0.721f, 0.572f);
			}
			else
			{
				icon.color = new Color(0.466f, 0.419f, 0.345f);
			}
		}
	}
}
