using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.MoviePlayer;
using RaltaVan.SaveSystem;
using RaltaVan.Screen;
using RaltaVan.Sound;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// The intro's opening movie (LS00-afterFadeIn: MovHider, PlayMovie MOV_10 with subtitles Data/Subtitles/MOV_10_EN,
	/// then the intro's music) and the glade's flashback movie (MOV_11, Robert's first talk with Mama Dola).
	/// </summary>
	public class MovieTests : GameTest
	{
		/// <summary>
		/// The movie canvas the MoviePlayer made at the start (the one holding the video image).
		/// </summary>
		static Transform Canvas => Object.FindObjectsOfType<MovieSubtitleHandler>().Select(s => s.transform.parent).Single(c => c.Find("VideoImage") != null);

		static Text Subtitle => Canvas.GetComponentInChildren<MovieSubtitleHandler>().GetComponent<Text>();

		static GameObject Hider => GameObject.Find("Canvas").transform.Find("Container/SceneHider").gameObject;

		static MoviePlayer Movie => SeldevexContainer.GetTheSeldevex().moviePlayer;

		static bool Playing(string gClip) => SoundManager.GetSharedSoundManager().GetComponentsInChildren<AudioSource>().Any(a => a.clip != null && a.clip.name == gClip && a.isPlaying);

		/// <summary>
		/// The intro, entered as the debug start enters it: its movie starts with the screen's input.
		/// </summary>
		static LS StartMovie()
		{
			EnterLocation("LS00#EN_220.40");
			Assert.True(Movie.IsLoading || Movie.MovieIsPlaying);
			return LocationScene.Screen;
		}

		static void CloseTutorial(string gButton)
		{
			Assert.True(RunUntil(() => Object.FindObjectOfType<TutorialScreen>()?.transform.Find(gButton) != null, 600));
			RunUntil(() => false, 40);
			PlayerInput.Click(Object.FindObjectOfType<TutorialScreen>().transform.Find(gButton).gameObject);
			UnityPlayer.RunFrame();
		}

		/// <summary>
		/// From the intro on as a player goes: the glade's intro tutorial (no help), Hack frees Robert from the anthill,
		/// Robert walks to Mama Dola and talks to her.
		/// </summary>
		static void PlayOnToMamaDola()
		{
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS10"));
			LS glade = LocationScene.Screen;
			CloseTutorial("NoButton");
			CloseTutorial("Button");
			LocationScene.Click(new Vector2(1400, -1090));
			LocationScene.ClickOption("Left");
			CloseTutorial("Button");
			PlayerInput.Click(LocationScene.Interface.changeCharacterButton.transform.Find("Robert").gameObject);
			Assert.True(RunUntil(() => glade.actPlayer == glade.robert && !SeldevexContainer.GetTheSeldevex().SeqModeON, 600));
			LocationScene.Click(new Vector2(1800, -700));
			Assert.True(RunUntil(() => glade.robert.x > 1750 && !glade.actWalkContainer.IsCharacterMoving("CH_00"), 600));
			LocationScene.Click(new Vector2(2413, -317));
			LocationScene.ClickOption("Right");
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AMovieStepShowsItsSubtitlesAtTheirTimesBehindTheHiderAndTheScriptGoesOnAtItsEnd(bool gSubtitles)
		{
			GlobalSettings.GetSharedSettings().ShowText = gSubtitles;
			LS intro = StartMovie();
			MoviePlayer movie = Movie;
			float start = Time.time;
			var shown = new List<(string, float)>();
			string text = "";
			Assert.True(RunUntil(() =>
			{
				Assert.True(Hider.activeSelf || movie.IsComplete);
				Assert.Equal(movie.MovieIsPlaying, Canvas.Find("VideoImage").gameObject.activeSelf);
				Assert.True(movie.IsComplete || !Playing("intro10b_part1"), "the intro waits for the movie");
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
			Assert.True(intro.ActScriptHandler.HandlingScript && Playing("intro10b_part1"), "the intro goes on");
			Assert.False(Hider.activeSelf || Canvas.Find("VideoImage").gameObject.activeSelf);
			Assert.True(GameStates.GetSharedGameDataInstance().GetBoolValForKey("MOV_10", "LSXX"));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheFirstSkipPressShowsTheMessageAndTheSecondEndsTheMovieAtOnceAndTheNextMovieStartsAtItsFirstCue(bool gPad)
		{
			StartMovie();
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
			Assert.False(Movie.MovieIsPlaying);
			Assert.True(RunUntil(() => Playing("intro10b_part1"), 2), "the intro goes on");
			Assert.Equal("", Subtitle.text + message.text);
			Assert.False(Hider.activeSelf || Canvas.Find("VideoImage").gameObject.activeSelf);

			// The movie was skipped during its first cue; the next one (MOV_11, the glade's flashback) starts at
			// its own first cue.
			PlayOnToMamaDola();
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
