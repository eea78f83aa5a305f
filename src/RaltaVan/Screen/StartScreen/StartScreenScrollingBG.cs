/*
 * Holds the start screen's background scrolling state: Start creates the empty lists and then
 * calls Setup, which seeds the speed, acceleration, borders, position and direction.
 */
using UnityEngine;
using System.Collections.Generic;
using RaltaVan.LocationScreen;
using RaltaVan.Starling;
using RaltaVan.Events;

namespace RaltaVan.Screen.StartScreen
{
	public class StartScreenScrollingBG : SeldevexSprite
	{
		private List<float> scrollFactorArray;
		private List<DisplayObject> textureArray;
		
		private float scrollSpeed;
		private float tempSpeed;
		private float acceleration;
		private float leftScrollBorder;
		private float rightScrollBorder;
		
		private int scrollDirection;
		private float actPos;
		
		private List<DisplayObject> animationsArray;

		public StartScreenScrollingBG() : base()
		{
		}
		void Start ()
		{			
			scrollFactorArray = new List<float>();
			textureArray = new List<DisplayObject>();
			animationsArray = new List<DisplayObject>();
			
			Setup();
		}
		
		private void Setup()
		{
			scrollSpeed = 0.4f;
			acceleration = 0.04f;
			tempSpeed = 0;
			// The borders span 840 units, from -4 down to -844, and actPos starts at 0, 4 units
			// above the left border.
			leftScrollBorder = -4.0f;
			rightScrollBorder = -844.0f;
			actPos = 0;
			scrollDirection = -1;
		}
		
		public override void Dispose ()
		{
			UnityEngine.Debug.LogError("Dispose Not Implemented Yet!");
		}		
	}
}
