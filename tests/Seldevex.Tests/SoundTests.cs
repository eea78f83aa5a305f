/*
 * Checks the SoundManager's audio sources by clip name while clicks, script blocks, the skip
 * button and the ingame menu act on them. Source finds the first child AudioSource holding a clip,
 * and Playing and the volume and time checks all rest on it. EnterGlade allows the character
 * switch before the glade is built and adds the TEST- blocks afterwards. Talking reads the mouth
 * from Robert's Spine animation on track 2, and the brother test records poses through an
 * animation-end listener.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.SaveSystem;
using RaltaVan.Screen;
using RaltaVan.Sound;
using Spine.Unity;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// Music, ambience, effects and speech on the SoundManager's channels, speech bubbles and lip-sync
	/// (Data/LipsyncData_EN/LSD_LS10: L10_0601 is 0011011000; Data/SFX/SFXList; LS10's block "snd_talk").
	/// </summary>
	public class SoundTests : GameTest
	{
		/// <summary>
		/// The anthill look's line, compared with the bubble in three tests.
		/// </summary>
		const string LINE = "Ants live there.";

		/// <summary>
		/// Returns null when no source holds the clip, for instance after an effect's source is
		/// gone. Playing then yields false through the ?. and == true.
		/// </summary>
		static AudioSource Source(string gClip) => SoundManager.GetSharedSoundManager().GetComponentsInChildren<AudioSource>().FirstOrDefault(a => a.clip != null && a.clip.name == gClip);

		static bool Playing(string gClip) => Source(gClip)?.isPlaying == true;

		static string Bubble => LocationScene.Bubble.text.Trim();

		/// <summary>
		/// An animation name on track 2 that ends in "_loop" counts as an open mouth.
		/// </summary>
		static bool Talking(LS gScreen) => gScreen.robert.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(2).Animation.Name.EndsWith("_loop");

		static Button MenuButton(string gName) => GameContainer.GetGC().ActInterface.actIngameMenuContainer.transform.Find("Menu/Group/" + gName).GetComponent<Button>();

		static LS EnterGlade()
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			EnterLocation("LS10#EN_10.10");
			AddTestBlocks();
			return LocationScene.Screen;
		}

		static void LookAtTheAnthill()
		{
			LocationScene.Click(new Vector2(1400, -1090));
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => Playing("L10_0601"), 300));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ASentenceShowsItsLinePlaysItsSpeechMovesTheMouthAndEndsWithTheClipEachTime(bool gSubtitles)
		{
			GlobalSettings.GetSharedSettings().SpeechVol = 0.4f;
			GlobalSettings.GetSharedSettings().ShowText = gSubtitles;
			LS glade = EnterGlade();
			// The second look repeats every check, so volume, line, mouth and ending must hold on
			// a replay too.
			for (int look = 0; look < 2; look++)
			{
				LookAtTheAnthill();
				AudioSource speech = Source("L10_0601");
				Assert.Equal(0.4f, speech.volume);
				Assert.Equal(gSubtitles ? LINE : "", Bubble);
				string mouth = "";
				// Samples at 0.15 s of clip time and then every 0.1 s while the clip plays, one
				// character per sample. The advance is driven by the clip's own time, so the frame
				// rate does not change the samples.
				for (float next = 0.15f; speech.isPlaying; UnityPlayer.RunFrame())
				{
					if (speech.time >= next)
					{
						mouth += Talking(glade) ? "1" : "0";
						next += 0.1f;
					}
				}
				Assert.Equal("001101100", mouth);
				Assert.True(glade.ActScriptHandler.HandlingScript);
				UnityPlayer.RunFrame();
				Assert.False(glade.ActScriptHandler.HandlingScript, "the step ends with the clip, not with the bubble's 2 s timer");
				Assert.Equal("", Bubble);
			}
		}

		[Fact]
		public void ASkippedSentenceStopsItsSpeechAndTheScriptGoesOnToTheSoundBubble()
		{
			LS glade = EnterGlade();
			Assert.True(glade.ActScriptHandler.StartScriptBlockWithID("TEST-snd_talk"));
			Assert.True(RunUntil(() => Playing("L10_0601") && Bubble == LINE, 300));
			// Invoked without a frame in between, so the stop of L10_0601 and the start of
			// L10_0602 must happen inside the click itself. The bubble text follows one frame
			// later.
			GameContainer.GetGC().ActInterface.skipButton.onClick.Invoke();
			Assert.False(Playing("L10_0601"));
			Assert.True(Playing("L10_0602"));
			UnityPlayer.RunFrame();
			Assert.Equal("Buzz!", Bubble);
			Assert.False(Talking(glade));
			Assert.True(RunUntil(() => !glade.ActScriptHandler.HandlingScript, 90));
			Assert.False(Playing("L10_0602"));
			Assert.Equal("", Bubble);
		}

		[Fact]
		public void TheNextLocationsMusicAndAmbienceReplaceTheLastOnes()
		{
			EnterGlade();
			Assert.True(Playing("LS10_BGM") && Playing("ATMO_10.10"));
			// The music counts as looping once its time has passed 0.9 s and later dropped under
			// 0.1 s.
			Assert.True(RunUntil(() => Source("LS10_BGM").time > 0.9f) && RunUntil(() => Source("LS10_BGM").time < 0.1f), "the music loops");
			LocationScene.Click(new Vector2(1830, -630));
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS20"));
			Assert.True(Playing("LS20_70_BGM") && Playing("ATMO_20.10"));
			Assert.False(Playing("LS10_BGM") || Playing("ATMO_10.10"));
			// The tuple compares both volumes at once: music and ambience of LS20 must each be at
			// 0.5.
			Assert.Equal((0.5f, 0.5f), (Source("LS20_70_BGM").volume, Source("ATMO_20.10").volume));
		}

		[Fact]
		public void APlaySfxStepWaitsForItsEffectAndAPlaySoundStepPlaysSequenceMusicInPlaceOfTheLocationsMusic()
		{
			LS glade = EnterGlade();
			Assert.True(glade.ActScriptHandler.StartScriptBlockWithID("TEST-snd_steps"));
			Assert.True(Playing("SFX_10.10-EN") && !Playing("SEQ_10.10"));
			Assert.True(RunUntil(() => Playing("SEQ_10.10"), 62));
			// The finished effect must leave no source holding its clip, and its step must end
			// before the sequence music starts. After that the location music comes back within 62
			// frames.
			Assert.Null(Source("SFX_10.10-EN"));
			Assert.False(glade.ActScriptHandler.HandlingScript || Playing("LS10_BGM"));
			Assert.True(RunUntil(() => Playing("LS10_BGM"), 62));
		}

		/// <summary>
		/// Robert calls the sleeper at the city gate (LS140's CH_270 "use"): the block fades the music out for the call and
		/// in again at its end.
		/// </summary>
		[Fact]
		public void TheCityGateFadesItsMusicOutAndBackIn()
		{
			EnterLocation("LS140#EN_140.30");
			AudioSource music = Source("LS140_160_BGM");
			LocationScene.Click(new Vector2(1460, -285));
			LocationScene.ClickOption("Right");
			// Thirty frames into the fade the volume lies between 0.2 and 0.3. Within 32 more
			// frames it reaches 0 while the source keeps playing, which shows a fade rather than a
			// stop.
			RunUntil(() => false, 30);
			Assert.InRange(music.volume, 0.2f, 0.3f);
			Assert.True(RunUntil(() => music.volume == 0, 32) && music.isPlaying);
			Assert.True(LocationScene.Screen.ActScriptHandler.HandlingScript);
			Assert.True(RunUntil(() => !LocationScene.Screen.ActScriptHandler.HandlingScript));
			// Once the block has ended, the music must rise back to 0.5 within 62 frames.
			Assert.True(RunUntil(() => music.volume == 0.5f, 62));
		}

		[Fact]
		public void TheIngameMenuHoldsSpeechAndMusicWhereTheyAreAndMutingMusicInItsSettingsSilencesIt()
		{
			LS glade = EnterGlade();
			LookAtTheAnthill();
			RunUntil(() => Source("L10_0601").time > 0.4f);
			Input.PressKey(KeyCode.Escape);
			// Each key change gets a frame, so the menu sees a press and then a release.
			UnityPlayer.RunFrame();
			Input.ReleaseKey(KeyCode.Escape);
			UnityPlayer.RunFrame();
			MenuButton("Options").onClick.Invoke();
			// The times are taken once the menu and its options are open. Sixty frames later they
			// must be unchanged, so all three sources are held while the menu shows.
			float[] held = { Source("L10_0601").time, Source("LS10_BGM").time, Source("ATMO_10.10").time };
			RunUntil(() => false, 60);
			Assert.Equal(held, new[] { Source("L10_0601").time, Source("LS10_BGM").time, Source("ATMO_10.10").time });
			Assert.Equal(LINE, Bubble);
			SettingsMenuContainer settings = Object.FindObjectOfType<SettingsMenuContainer>();
			settings.transform.Find("MusicSlider").GetComponent<Slider>().value = 0;
			PlayerInput.Click(settings.transform.Find("Back").gameObject);
			MenuButton("Continue").onClick.Invoke();
			Assert.True(Playing("L10_0601") && Playing("LS10_BGM") && Playing("ATMO_10.10"));
			// Only the music is muted: ambience and speech keep volume 1.
			Assert.Equal((0f, 0f, 1f), (Source("LS10_BGM").volume, Source("ATMO_10.10").volume, Source("L10_0601").volume));
			// The frame budget treats the clip as ending at 1 s and counts 60 frames a second,
			// plus 3. A hold at 0.45 s gives (0.55 × 60) + 3 = 36 frames.
			Assert.True(RunUntil(() => !glade.ActScriptHandler.HandlingScript, (int)((1 - held[0]) * 60) + 3), "the speech goes on from where it was held to its end");
		}

		[Fact]
		public void AnAnimationPlaysItsSoundFromTheSfxListAtTheEffectsVolume()
		{
			// The effects volume is set before the glade is built, and the animation's sound must
			// start at 0.3.
			GlobalSettings.GetSharedSettings().SfxVol = 0.3f;
			EnterGlade();
			LocationScene.Click(new Vector2(1400, -1090));
			LocationScene.ClickOption("Right");
			Assert.True(RunUntil(() => Playing("SFX_ANI_10.270-EN"), 60));
			Assert.Equal(0.3f, Source("SFX_ANI_10.270-EN").volume);
		}

		/// <summary>
		/// Emil's brother (CH_100) speaks LS50's block "talk_ebro" twice; each transition into talk pose 2 ends
		/// in the pose for its line: "Good." (enthusiastic) in talk_pos2, "Great!" (enthusiastic_loop) in its loop.
		/// </summary>
		[Fact]
		public void EmilsBrotherPlaysThePoseLoopOnlyForItsLoopLines()
		{
			LS store = EnterLocation("LS50#EN_50.10");
			AnimationHandler brother = store.GetCharacterByID("CH_100").ActAnimationHandler;
			List<string> poses = new List<string>();
			// When the transition into pose 2 ends, the animation running at that moment is the
			// pose chosen for the line, and it is recorded.
			brother.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", e =>
			{
				if (e.AnimName == "trans_talk_pos1_pos2")
				{
					poses.Add(brother.GetCurrentPlayingAnim());
				}
			});
			for (int talk = 0; talk < 2; talk++)
			{
				// Robert talks to him: his hotspot's menu, then its talk option.
				LocationScene.Click(new Vector2(700, -310));
				LocationScene.ClickOption("Right");
				// The talk option must start the script within the click, before any frame runs.
				Assert.True(store.ActScriptHandler.HandlingScript);
				Assert.True(RunUntil(() => !store.ActScriptHandler.HandlingScript));
			}
			string[] each = { "talk_pos2", "talk_pos2_loop", "talk_pos2", "talk_pos2_loop" };
			// Each talk adds four poses, so the two talks must give the same four twice, eight in
			// all.
			Assert.Equal(each.Concat(each), poses);
		}
	}
}
