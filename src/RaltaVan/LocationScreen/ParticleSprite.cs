/*
 * Maps a particle file name to a prefab under Resources/ParticlesEffects and returns a fresh
 * instance of it. The caller gets a new scene object each call, not the loaded prefab. An unknown
 * name logs an error.
 */
using System;
using UnityEngine;

namespace RaltaVan.LocationScreen
{
	public class ParticleSprite : MonoBehaviour
	{
		public ParticleSprite()
		{
		}

		public static GameObject AddParticleSprite(string gFileName, float gScrollfactor)
		{
			GameObject gameObject = null;
			// Names must match exactly, case included; "PFX_LS11_Motte_gold", for example, loads
			// the GoldMothParticle prefab.
			if (gFileName == "PFX_leuchtwesen_v9")
			{
				gameObject = Resources.Load<GameObject>("ParticlesEffects/FosfosGlow");
			}
			else if (gFileName == "PFX_Fosfos-Symbol-leuchten")
			{
				gameObject = Resources.Load<GameObject>("ParticlesEffects/FosfosSymbol");
			}
			else if (gFileName == "PFX_LS11_Motte_braun")
			{
				gameObject = Resources.Load<GameObject>("ParticlesEffects/BrownMothParticle");
			}
			else if (gFileName == "PFX_LS11_Motte_gold")
			{
				gameObject = Resources.Load<GameObject>("ParticlesEffects/GoldMothParticle");
			}
			else if (gFileName == "PFX_LS11_Motte_gruen")
			{
				gameObject = Resources.Load<GameObject>("ParticlesEffects/GreenMothParticle");
			}
			else
			{
				Debug.LogError("Can't find a particle system with name: " + gFileName);
			}
			gameObject = UnityEngine.Object.Instantiate<GameObject>(gameObject);
			return gameObject;
		}
	}
}
