using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.SeldevexObject;
using RaltaVan.Interface.FluteNose;
using RaltaVan.Sound;
using Steamworks;
using Xunit;

namespace Seldevex.Tests
{
	/// <summary>
	/// Chapter 6 (LS210 Emil's headquarters, LS220 the wind fountain square, LS230 under the fountain) and the
	/// outro LS240: Robert is the only hero; talking to Emil in his headquarters brings him out onto the square, where he
	/// attacks; the wind song played under the fountain ends the chapter and the outro plays its parts, then the credits.
	/// </summary>
	public class Chapter6Tests : GameTest
	{
		static GameStates States => GameStates.GetSharedGameDataInstance();

		static IEnumerable<AudioSource> Sources => SoundManager.GetSharedSoundManager().GetComponentsInChildren<AudioSource>();

		static bool Playing(string gClip) => Sources.Any(a => a.clip != null && a.clip.name == gClip && a.isPlaying);

		static void Use(Vector2 gHotspot, string gOption)
		{
			LocationScene.Click(gHotspot);
			LocationScene.ClickOption(gOption);
		}

		static void GoTo(Vector2 gExit, string gLSID)
		{
			Use(gExit, "Left");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == gLSID, 1200), "reaches " + gLSID);
		}

		static bool ScriptDone() => RunUntil(() => !LocationScene.Screen.ActScriptHandler.HandlingScript, 1200);

		[Fact]
		public void OnTheSquareAndUnderTheFountainTheCharacterButtonsOfferNoOtherHero()
		{
			EnterLocation("LS220#EN_220.10");
			Assert.Same(LocationScene.Screen.robert, LocationScene.Screen.actPlayer);
			Assert.Equal("", Offered());
			GoTo(new Vector2(2075, -600), "LS230");
			Assert.Same(LocationScene.Screen.robert, LocationScene.Screen.actPlayer);
			Assert.Equal("", Offered());
		}

		/// <summary>
		/// The square is initialised on its first entry (its atmo for Robert on the left then plays from the next entry
		/// on), and each exit stores the side Robert leaves from: the fountain's the right, the headquarters' the left.
		/// </summary>
		[Fact]
		public void TheSquareKeepsTheSideRobertLeftItFrom()
		{
			EnterLocation("LS220#EN_220.10");
			Assert.True(Playing("ATMO_220.10"));
			Assert.Equal(("Init", "TRUE"), (States.GetCustomDataSetEntry("AtmoWindfountain"), States.GetCustomDataSetEntry("IsRobertLeft")));
			GoTo(new Vector2(2075, -600), "LS230");
			Assert.Equal("FALSE", States.GetCustomDataSetEntry("IsRobertLeft"));
			GoTo(new Vector2(130, -825), "LS220");
			GoTo(new Vector2(1315, -575), "LS210");
			Assert.Equal("TRUE", States.GetCustomDataSetEntry("IsRobertLeft"));
			GoTo(new Vector2(130, -825), "LS220");
			Assert.True(Playing("ATMO_220.40"));
			Assert.Equal("Init", States.GetCustomDataSetEntry("AtmoWindfountain"));
		}

		/// <summary>
		/// Uncle Oboe's option "Music": he stops talking and plays while the square's music fades out, then it fades back
		/// in and the talk goes on.
		/// </summary>
		[Fact]
		public void UncleOboePlaysWhileTheMusicFadesOutAndBackIn()
		{
			EnterLocation("LS220#EN_220.10");
			AudioSource music = Sources.Single(a => a.clip != null && a.clip.name == "LS210_230_BGM");
			Use(new Vector2(560, -700), "Right");
			Transform canvas = GameObject.FindGameObjectWithTag("DialogCanvas").transform;
			DialogInterfaceElement[] Elements() => canvas.Find("Elements").GetComponentsInChildren<DialogInterfaceElement>();
			Assert.True(RunUntil(() => canvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && Elements().Length > 0));
			PlayerInput.Click(Elements().Single(e => e.descText == "Music").gameObject);
			bool silent = false, played = false;
			CharacterObject oboe = LocationScene.Screen.GetCharacterByID("CH_120");
			Assert.True(RunUntil(() =>
			{
				silent |= music.volume == 0;
				played |= oboe.ActAnimationHandler.GetCurrentPlayingAnim() == "ANI_220.230";
				return silent && music.volume == 0.5f && canvas.Find("Buttons").GetComponent<CanvasGroup>().interactable && Elements().Length > 0;
			}, 1200));
			Assert.True(played, "Oboe played in his second idle");
			Assert.Equal("ANI_220.10", oboe.ActAnimationHandler.GetCurrentPlayingAnim());
		}

		[Fact]
		public void AfterTheTalkInHisHeadquartersEmilComesOutOntoTheSquareAndAttacksAndTheFountainHearsIt()
		{
			EnterLocation("LS210#EN_210.10");
			Use(new Vector2(975, -675), "Right");
			Assert.True(ScriptDone());
			Assert.Equal("true", States.GetCustomDataSetEntry("AtmoHQ"));
			Assert.True(Playing("ATMO_210.20"));

			GoTo(new Vector2(130, -825), "LS220");
			bool cameOut = false;
			Assert.True(RunUntil(() =>
			{
				cameOut |= Playing("ATMO_220.50");
				return !LocationScene.Screen.ActScriptHandler.HandlingScript;
			}, 1200));
			Assert.True(cameOut, "EmilOut played the square's atmo for Emil out");
			Assert.True(Playing("ATMO_220.60"));
			Assert.Equal("EmilAttack", States.GetCustomDataSetEntry("AtmoWindfountain"));
			Assert.True(LocationScene.Screen.GetCharacterByID("CH_30").Visible);
			Assert.True(((LS220WindfountainSquare)LocationScene.Screen).GetComponentInChildren<LS220LanzenwacheR>().changePosition);

			GoTo(new Vector2(2075, -600), "LS230");
			Assert.Equal("EmilAttack", States.GetCustomDataSetEntry("AtmoUnderFountain"));
			Assert.True(Playing("ATMO_230.30"));
		}

		/// <summary>
		/// From a save made under the fountain during Emil's attack, the wind song on the flute nose loads the outro at
		/// its entry, which plays its music parts in order, checks the achievements and goes on to the credits.
		/// </summary>
		[Fact]
		public void TheWindSongUnderTheFountainEndsTheChapterAndTheOutroPlaysItsPartsThenTheCredits()
		{
			States.SetCustomDataSetEntry("fluteNoseEnabled", "YES");
			States.SetCustomDataSetEntry("AtmoWindfountain", "EmilAttack");
			States.GetLSSetForID("LS220").SetIAWithID("GO_220.260", true);
			EnterLocation("LS230#EN_230.10");
			FreshStart();
			LocationScene.Add();
			CreditsScene.Add();
			string loaded = null;
			SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile("1");
			Assert.True(RunUntil(() => LocationScene.InputOn, 600));
			Assert.Equal("LS230", LocationScene.Screen.lsID);

			FluteNoseInterface flute = GameContainer.GetGC().ActInterface.actFluteNoseInterface;
			PlayerInput.Click(GameContainer.GetGC().ActInterface.transform.Find("FluteNoseButton").gameObject);
			Assert.True(RunUntil(() => !flute.animationPlaying));
			PlayerInput.Click(flute.transform.Find("Wind").gameObject);
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS240", 1200));
			Assert.Equal("EN_240.10", GameContainer.GetGC().LastEntryPointID);
			Assert.Same(LocationScene.Screen.robert, LocationScene.Screen.actPlayer);
			Assert.Equal("", Offered());

			List<string> parts = new List<string>();
			Transform libretta = LocationScene.Screen.GetCharacterByID("CH_60B").transform;
			bool inFront = false;
			Assert.True(RunUntil(() =>
			{
				if (loaded == "Credits")
				{
					return true;
				}
				inFront |= libretta.localScale.x == 0.75f;
				foreach (AudioSource source in Sources.Where(a => a.isPlaying && a.clip != null && a.clip.name.StartsWith("outro_bgm_part")))
				{
					if (parts.LastOrDefault() != source.clip.name)
					{
						parts.Add(source.clip.name);
					}
				}
				return false;
			}, 3000));
			Assert.Equal(Enumerable.Range(1, 18).Select(n => "outro_bgm_part" + n), parts);
			Assert.True(inFront, "librettaEmilFront brought Libretta to the front");
			Assert.Equal(Vector3.one, libretta.localScale);
			Assert.Contains("Achie_08", SteamUserStats.Achievements);
		}
	}
}
