/*
 * A SeldevexSprite subclass whose constructor and SetupSprite only log an error to the Unity
 * console.
 */
using UnityEngine;
using RaltaVan.Interface;
namespace RaltaVan.Interface
{
	public class InterfaceUpperContainer : SeldevexSprite
	{
		public InterfaceUpperContainer()
		{
			Debug.LogError("to be implemented");
		}

		public void SetupSprite()
		{
			Debug.LogError("to be implemented");
		}
	}
}
