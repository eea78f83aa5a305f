using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.Interface.FluteNose;
using RaltaVan.Screen;
using RaltaVan.Sound;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;
using Object = UnityEngine.Object;

namespace Seldevex.Tests
{
	/// <summary>
	/// Chapter 4 (LS140 city gate, LS150 basyl graveyard, LS160 wind fountain): Robert learns the flute and the
	/// upsong from the wind wheels of the wind fountain; the upsong played there raises the jetty, the chapter's last step,
	/// which leads on to chapter 5 (LS170); songs played on the flute clear the interaction of the last clicked hotspot.
	/// </summary>
	public class Chapter4Tests : GameTest
	{
		static InterfaceContainer Container => GameContainer.GetGC().ActInterface;

		static GameObject FluteButton => Container.transform.Find("FluteNoseButton").gameObject;

		/// <summary>
		/// What the game state holds once Robert has learned the flute and the upsong at the wind fountain.
		/// </summary>
		static void FluteLearned()
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fluteNoseEnabled", "YES");
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry(FluteNoseInterface.UPSONG, "YES");
		}

		static void PlayOnTheFlute(string gSong)
		{
			PlayerInput.Click(FluteButton);
			Assert.True(RunUntil(() => !Container.actFluteNoseInterface.animationPlaying));
			PlayerInput.Click(Container.actFluteNoseInterface.transform.Find(gSong).gameObject);
		}

		/// <summary>
		/// Robert uses the wind wheels (ACT_160.20): the music fades out while they play and the fosfos dances to them,
		/// then Robert learns the flute and the upsong (the flute button shows) and the flute song tutorial follows.
		/// </summary>
		[Fact]
		public void RobertLearnsTheFluteAndTheUpsongFromTheWindWheels()
		{
			LS fountain = EnterLocation("LS160#EN_160.10");
			CHFosFos fosfos = fountain.fosfosArray[0];
			AudioSource music = SoundManager.GetSharedSoundManager().GetComponentsInChildren<AudioSource>().First(a => a.clip != null && a.clip.name == "LS140_160_BGM");
			Assert.False(FluteButton.activeSelf);
			LocationScene.Click(new Vector2(1170, -135));
			LocationScene.ClickOption("Right");
			Assert.Equal(CHFosFos.DANCE, fosfos.ActAnimationHandler.GetCurrentPlayingAnim());
			Assert.True(RunUntil(() => music.volume == 0, 62));
			Assert.False(FluteButton.activeSelf);

			Assert.True(RunUntil(() => FluteButton.activeSelf));
			Assert.Equal(CHFosFos.IDLE, fosfos.ActAnimationHandler.GetCurrentPlayingAnim());
			Assert.True(Container.actFluteNoseInterface.gameObject.activeSelf);
			Assert.True(RunUntil(() => Object.FindObjectOfType<TutorialScreen>() != null));
			Assert.Equal("YES", GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry(FluteNoseInterface.UPSONG));
			RunUntil(() => false, 40);
			Assert.Equal("Play the notes of a song on the flute nose.", Object.FindObjectOfType<TutorialScreen>().transform.Find("flute_text").GetComponent<Text>().text);
			Assert.False(fountain.ActScriptHandler.HandlingScript);
		}

		/// <summary>
		/// From a save made at chapter 4's last step (the flute learned, at the wind fountain): the upsong played on the
		/// flute closes it, raises the jetty and leads on to the Gorf rock (LS170, chapter 5's first screen) with Robert alone.
		/// </summary>
		[Fact]
		public void TheUpsongAtTheWindFountainRaisesTheJettyAndLeadsOnToChapter5()
		{
			FluteLearned();
			EnterLocation("LS160#EN_160.10");
			FreshStart();
			LocationScene.Add();
			SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile("1");
			Assert.True(RunUntil(() => LocationScene.InputOn, 600));
			LS fountain = LocationScene.Screen;
			Assert.Equal("LS160", fountain.lsID);
			Assert.False(fountain.interactiveZoneList.Single(a => a.UID == "GO_160.09").isActive);

			PlayOnTheFlute("Up");
			Assert.False(LocationScene.Interface.flutenoseActive);
			Assert.True(RunUntil(() => fountain.GetCharacterByID("ACT_160.40").ActAnimationHandler.GetCurrentPlayingAnim() == LS160Steg.WINDUP, 60));
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS170"));
			Assert.Equal("EN_170.10", GameContainer.GetGC().LastEntryPointID);
			LS rock = LocationScene.Screen;
			Assert.Same(rock.robert, rock.actPlayer);
			Assert.All(new[] { "Robert", "Laura", "Hack" }, name => Assert.False(GameObject.Find(name).GetComponent<Image>().enabled, name + " is offered"));
			Assert.True(GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_160.09", "LS160"));
		}

		/// <summary>
		/// A song played on the flute is no hotspot's interaction: at the basyl graveyard the windsong's block clears the
		/// interaction left by the last clicked hotspot (hackIA), so the hero no longer turns to it.
		/// </summary>
		[Fact]
		public void TheWindsongAtTheGraveyardClearsTheLastHotspotsInteraction()
		{
			FluteLearned();
			LS graveyard = EnterLocation("LS150#EN_150.10");
			LocationScene.Click(new Vector2(880, -285));
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => !graveyard.ActScriptHandler.HandlingScript));
			Assert.Equal("ACT_150.10", graveyard.ActingIA?.UID);

			PlayOnTheFlute("Wind");
			Assert.Null(graveyard.ActingIA);
			Assert.True(RunUntil(() => !graveyard.ActScriptHandler.HandlingScript, 150));
		}
	}
}
