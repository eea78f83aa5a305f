/*
 * Drives talking animations from per-language text resources in which each line is split at ':'
 * into a key and a string of digits. ExecuteLipsyncHandlerWithFile must run first because it
 * builds the dictionary; MoveLipSync then picks a digit string by key. AdvanceTime reads one digit
 * per crossed 0.1-second step, dispatches START_TALKING or STOP_TALKING on digit changes, and
 * calls StopLipSync once the string runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using RaltaVan.Events;
using RaltaVan.LocationScreen;
using RaltaVan.Animation;
using RaltaVan.Sound;

namespace RaltaVan
{
	public class LipsyncHandler : EventDispatcher 
	{
		public string filename;
		Dictionary<string, string> dictionary;

		float time;
		float timefactor;

		float ll;
		float oldLL;

		string songline;
		int checkem;
		int oldcheckem;

		int dataPointer;
		private string line;

		private AnimationHandler actAnimationHandler;

		void Awake()
		{
			time = 0.0f;
			timefactor = 0.1f;
		}

		public void ExecuteLipsyncHandlerWithFile(string gFilename)
		{
			filename = gFilename;

			string filePath;
			if (SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentLanguage == Localization.Language.GERMAN)
			{
				filePath = "Data/LipsyncData/"+ gFilename;
			}
			else
			{
				filePath = "Data/LipsyncData_EN/"+ gFilename;
			}

			dataPointer = 0;
			ll = 0;
			oldLL = 0;

			dictionary = new Dictionary<string, string> ();

			// A missing resource logs and returns before the dictionary is filled, so every later
			// MoveLipSync returns false.
			var txt = Resources.Load<TextAsset> (filePath);

			if (!txt)
			{
				Debug.Log("!*CRIT-ERROR: LipsyncHandler -> Could not find file: "+ filePath);
				return;
			}

			MakeTheDictionary(txt.text);
		}

		// make dictionary
		void MakeTheDictionary(string lipSyncText)
		{
			foreach (var line in lipSyncText.ReadLines())
			{
				// Only the first two pieces count: "A:0110:x" stores "0110" under "A". Lines
				// without a colon are skipped, and a repeated key keeps its last value.
				var splits = line.Split(new char[] { ':' });

				if (splits.Length < 2)
				{
					continue;
				}

				var expression = splits[0];
				var phonemes = splits[1];

				if (expression == null || phonemes == null)
				{
					continue;
				}

				dictionary[expression] = phonemes;
			}
		}

		public void AdvanceTime(float gPassedTime)
		{
			time += gPassedTime;

			// With time 0.35, ll is floor(3.5) = 3. At most one digit is read per call, even when
			// a large step crosses several boundaries.
			ll = time / timefactor;
			ll = Mathf.Floor(ll);
			if (ll > oldLL)
			{
				ReadDataFromLine();
			}
			oldLL = ll;
		}

		public bool MoveLipSync(string gSongName)
		{
			string completeLipsyncString = "";
			if (dictionary.TryGetValue(gSongName, out completeLipsyncString))
			{
				line = completeLipsyncString;
				return true;
			}

			line = null;
			return false;
		}

		void ReadDataFromLine()
		{
			if (line != null && dataPointer < line.Length)
			{
				var tmpChar = line[dataPointer];
				// Every character of the line must be a digit, or int.Parse throws.
				checkem = int.Parse(tmpChar.ToString());
			}
			else
			{
				StopLipSync();
			}

			// 1→0 and 0→0 dispatch STOP_TALKING, 0→1 dispatches START_TALKING, and 1→1 or any
			// other digit dispatches nothing. When the line is exhausted, checkem keeps its last
			// value for this comparison.
			if (checkem == 0 && oldcheckem == 1)
			{
				LipSyncEvent evt = new LipSyncEvent(LipSyncEvent.STOP_TALKING, true);
				DispatchEvent(evt);
			}
			else if (checkem == 1 && oldcheckem == 0)
			{
				LipSyncEvent evt = new LipSyncEvent(LipSyncEvent.START_TALKING, true);
				DispatchEvent(evt);
			}
			else if (checkem == 0 && oldcheckem == 0)
			{
				LipSyncEvent evt = new LipSyncEvent(LipSyncEvent.STOP_TALKING, true);
				DispatchEvent(evt);
			}

			dataPointer = dataPointer + 1;
			oldcheckem = checkem;
		}

		/// <summary>
		/// Resets the step counters and time, so the next line starts reading from its beginning.
		/// </summary>
		public void StopLipSync()
		{
			LipSyncEvent evt = new LipSyncEvent(LipSyncEvent.STOP_LIPSYNC, true);
			DispatchEvent (evt);
			evt = new LipSyncEvent(LipSyncEvent.STOP_TALKING, true);
			DispatchEvent (evt);

			dataPointer = 0;
			time = 0;
			ll = 0;
			oldLL = 0;
		}
	}
}
