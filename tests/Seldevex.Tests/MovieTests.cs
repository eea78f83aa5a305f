using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.MoviePlayer;
using RaltaVan.SaveSystem;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// LS10's block "media_movie": MovHider, PlayMovie MOV_10 (subtitles Data/Subtitles/MOV_10_EN), then a warp of CH_20.
	/// </summary>
	public class MovieTests : GameTest
	{
		/// <summary>
		/// The movie canvas the MoviePlayer made at the start (the one holding the video image).
		/// </summary>
		static Transform Canvas => Object.FindObjectsOfType<MovieSubtitleHandler>().Select(s => s.transform.parent).Single(c => c.Find("VideoImage") != null);

		static Text Subtitle => Canvas.GetComponentInChildren<MovieSubtitleHandler>().GetComponent<Text>();

		static GameObject Hider => GameObject.Find("Canvas").transform.Find("Container/SceneHider").gameObject;

		static LS StartMovie()
		{
			LocationScene.Enter("LS10#EN_10.10");
			Assert.True(RunUntil(() => LocationScene.InputOn, 600));
			AddTestBlocks();
			Assert.True(LocationScene.Screen.ActScriptHandler.StartScriptBlockWithID("TEST-media_movie"));
			return LocationScene.Screen;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AMovieStepShowsItsSubtitlesAtTheirTimesBehindTheHiderAndTheScriptGoesOnAtItsEnd(bool gSubtitles)
		{
			GlobalSettings.GetSharedSettings().ShowText = gSubtitles;
			LS glade = StartMovie();
			MoviePlayer movie = SeldevexContainer.GetTheSeldevex().moviePlayer;
			float start = Time.time;
			Vector3 hack = glade.hack.transform.localPosition;
			var shown = new List<(string, float)>();
			string text = "";
			Assert.True(RunUntil(() =>
			{
				Assert.True(Hider.activeSelf || movie.IsComplete);
				Assert.Equal(movie.MovieIsPlaying, Canvas.Find("VideoImage").gameObject.activeSelf);
				if (Subtitle.text != text)
				{
					shown.Add((text = Subtitle.text, Time.time - start));
				}
				return movie.IsComplete;
			}, 200));
			float end = Time.time - start;
			var expected = new List<(string, float)> { ("The glade at dawn.\n", 0.5f), ("", 1f), ("The lake stirs.\n", 1.25f), ("", 1.75f) };
			Assert.Equal(gSubtitles ? expected.Select(e => e.Item1) : new string[0], shown.Select(s => s.Item1));
			Assert.All(shown.Zip(expected), p => Assert.InRange(p.First.Item2 - p.Second.Item2, 0f, 0.05f));
			Assert.InRange(end, 2f, 2.1f);
			UnityPlayer.RunFrame();
			Assert.False(glade.ActScriptHandler.HandlingScript);
			Assert.NotEqual(hack, glade.hack.transform.localPosition);
			Assert.False(Hider.activeSelf || Canvas.Find("VideoImage").gameObject.activeSelf);
			Assert.True(GameStates.GetSharedGameDataInstance().GetBoolValForKey("MOV_10", "LSXX"));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheFirstSkipPressShowsTheMessageAndTheSecondEndsTheMovieAtOnceAndTheNextMovieStartsAtItsFirstCue(bool gPad)
		{
			LS glade = StartMovie();
			Assert.True(RunUntil(() => Subtitle.text != ""));
			Text message = Canvas.GetComponentInChildren<MovieSkipMessage>().GetComponent<Text>();
			for (int press = 0; press < 2; press++)
			{
				Assert.Equal(press == 0 ? "" : "Space: skip the movie", message.text);
				Press(gPad, true);
				UnityPlayer.RunFrame();
				Press(gPad, false);
				UnityPlayer.RunFrame();
			}
			Assert.False(SeldevexContainer.GetTheSeldevex().moviePlayer.MovieIsPlaying);
			Assert.False(glade.ActScriptHandler.HandlingScript);
			Assert.Equal("", Subtitle.text + message.text);
			Assert.False(Hider.activeSelf || Canvas.Find("VideoImage").gameObject.activeSelf);

			// Issue 25: the movie was skipped during its first cue; the next one (MOV_11) starts at its own first cue.
			Assert.True(glade.ActScriptHandler.StartScriptBlockWithID("TEST-media_movie2"));
			Assert.True(RunUntil(() => Subtitle.text != "", 200));
			Assert.Equal("The lake at noon.\n", Subtitle.text);
		}

		static void Press(bool gPad, bool gDown)
		{
			if (gPad)
			{
				ReInput.players.GetPlayer(0).SetButton(71, gDown);
			}
			else if (gDown)
			{
				Input.PressKey(KeyCode.Space);
			}
			else
			{
				Input.ReleaseKey(KeyCode.Space);
			}
		}
	}
}
