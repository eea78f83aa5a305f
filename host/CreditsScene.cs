using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RaltaVan;
using RaltaVan.Screen;
using RaltaVan.Starling;

namespace Seldevex
{
	/// <summary>
	/// Plays the host's part for the Credits scene: when it loads, adds its camera, the enter-frame dispatcher and the
	/// object tagged "Credits" with the CreditScreen and the CreditScreenBuilder, whose names the editor builds (here:
	/// BuildScreen) under the scrolling layer. The scroll ends when the last name has scrolled up to the top.
	/// </summary>
	public static class CreditsScene
	{
		public static CreditScreen Screen { get; private set; }

		public static Transform Layer { get; private set; }

		public static float End { get; private set; }

		public static void Add()
		{
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name == "Credits")
				{
					Create();
				}
			};
		}

		static void Create()
		{
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			new GameObject("EnterFrameDispatcher") { tag = "EnterFrameDispatcher" }.AddComponent<DispatchEnterFrame>();
			GameObject root = new GameObject("Credits") { tag = "Credits" };
			Screen = root.AddComponent<CreditScreen>();
			CreditScreenBuilder builder = root.AddComponent<CreditScreenBuilder>();
			Layer = new GameObject("ScrollingLayer").transform;
			Layer.SetParent(root.transform);
			Text tf = new GameObject("TF").AddComponent<Text>();
			tf.rectTransform.sizeDelta = new Vector2(1000, 40);
			Set(builder, "tfPrefab", tf.gameObject);
			Set(builder, "panel", Layer.gameObject);
			Set(builder, "logos", new GameObject("Logos").AddComponent<Image>());
			Set(builder, "mobileUIFactor", 1f);
			foreach (string anim in new[] { "anim0", "anim1", "anim2", "anim3" })
			{
				Set(builder, anim, MovieClip.CreateAndAddMovieClip(new GameObject(anim), new List<StarlingImageSO> { ScriptableObject.CreateInstance<StarlingImageSO>() }));
			}
			builder.BuildScreen();
			Set(Screen, "scrollingLayer", Layer.gameObject);
			Set(Screen, "scrollSpeed", 3000f);
			Set(Screen, "fader", new GameObject("Fader").AddComponent<Image>());
			End = -Layer.GetChild(Layer.childCount - 1).position.y;
			Set(Screen, "upperScrollBorder", End);
		}

		static void Set(object gTarget, string gName, object gValue)
		{
			gTarget.GetType().GetField(gName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(gTarget, gValue);
		}
	}
}
