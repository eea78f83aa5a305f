/*
 * A CharacterObject that shows six Symbol sprites on a child gfxLayer and advances them as a note
 * sequence puzzle. InitGlow creates symbols 1 to 6 and restores each from the custom game-state
 * entries glowSymbol1 to glowSymbol6. HandleFluteNotes maps each recognised note value to a
 * symbol. A non-glow note sets that symbol to Glowing. A glow note promotes it to Shining only if
 * it is Glimming or Joyment and every lower-numbered symbol already shines; otherwise all six drop
 * back to Glimming. When symbol 6 passes that check, CheckPriorSymbols starts three script blocks
 * on the current location.
 */
using UnityEngine;
using System.Collections.Generic;

using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Animation;

namespace RaltaVan.SeldevexObject
{ 
	public class GlowSymbols :  CharacterObject
	{
		private Dictionary<string,Symbol> SymbolDict;
		/// <summary>
		/// Last note value passed to HandleFluteNotes, recorded whichever branch ran.
		/// </summary>
		private int playedBefore;
		private SeldevexSprite gfxLayer;

		public GlowSymbols(){}
		
		/// <summary>
		/// InitContainer runs before InitGlow because InitGlow starts adding children straight
		/// away; base Init(string) is not used, so InitGlow sets objectID itself.
		/// </summary>
		public static GlowSymbols CreateAndAddGlowSymbols(GameObject owner, string atlasName)
		{
			GlowSymbols tmpGo = owner.AddComponent<GlowSymbols>();
			tmpGo.InitContainer();
			tmpGo.InitGlow(atlasName);
			return tmpGo;
		}

		public void InitGlow(string gAtlasName)
		{
            objectID = "symbols";
            // Symbols live on their own child sprite layer, which Dispose clears separately.
            gfxLayer = new GameObject("SeldevexSprite").AddComponent<SeldevexSprite>();
            gfxLayer.InitContainer();
            AddChild(gfxLayer.gameObject, false);
			
			SymbolDict = new Dictionary<string, Symbol>();
			playedBefore = 0;
			
			string lVisible = null;
			TextureAtlas lAtlas = LSAtlasManager.GetSharedAtlasManager().GetAtlasByName(gAtlasName);
			// Each symbol block reads its saved entry, and an "EMPTY" entry is written as "0"
			// first. Symbols 2 to 6 then receive "0", while symbol 1 receives null in that case,
			// since lVisible is not assigned in its branch.
			if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol1") == "EMPTY")
			{
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("glowSymbol1", "0");
			}
			else
			{
				lVisible = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol1");
			}
			var lSymbol = Symbol.CreateAndAddSymbol(new GameObject("glowSymbol1"), 1, lAtlas, lVisible);
			gfxLayer.AddChild(lSymbol.gameObject, false);
			// Keys are the numbers as strings so CheckPriorSymbols can build them with "" + ind.
			SymbolDict["1"] = lSymbol;
			
			if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol2") == "EMPTY")
			{
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("glowSymbol2", "0");
				lVisible = "0";
			}
			else
			{
				lVisible = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol2");
			}
			lSymbol = Symbol.CreateAndAddSymbol(new GameObject("glowSymbol2"), 2, lAtlas, lVisible);
			gfxLayer.AddChild(lSymbol.gameObject, false);
			SymbolDict["2"] = lSymbol;
			
			if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol3") == "EMPTY")
			{
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("glowSymbol3", "0");
				lVisible = "0";
			}
			else
			{
				lVisible = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol3");
			}
			lSymbol = Symbol.CreateAndAddSymbol(new GameObject("glowSymbol3"), 3, lAtlas, lVisible);
			gfxLayer.AddChild(lSymbol.gameObject, false);
			SymbolDict["3"] = lSymbol;
			
			if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol4") == "EMPTY")
			{
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("glowSymbol4", "0");
				lVisible = "0";
			}
			else
			{
				lVisible = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol4");
			}
			lSymbol = Symbol.CreateAndAddSymbol(new GameObject("glowSymbol4"), 4, lAtlas, lVisible);
			gfxLayer.AddChild(lSymbol.gameObject, false);
			SymbolDict["4"] = lSymbol;
			
			if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol5") == "EMPTY")
			{
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("glowSymbol5", "0");
				lVisible = "0";
			}
			else
			{
				lVisible = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol5");
			}
			lSymbol = Symbol.CreateAndAddSymbol(new GameObject("glowSymbol5"), 5, lAtlas, lVisible);
			gfxLayer.AddChild(lSymbol.gameObject, false);
			SymbolDict["5"] = lSymbol;
			
			if(GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol6") == "EMPTY")
			{
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("glowSymbol6", "0");
				lVisible = "0";
			}
			else
			{
				lVisible = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("glowSymbol6");
			}
			lSymbol = Symbol.CreateAndAddSymbol(new GameObject("glowSymbol6"), 6, lAtlas, lVisible);
			gfxLayer.AddChild(lSymbol.gameObject, false);
			
			SymbolDict["6"] = lSymbol;
		}
		
		/// <summary>
		/// gGlow chooses between promoting symbols to Shining and merely lighting them as Glowing;
		/// all puzzle progress lives in the symbols' MyStatus values.
		/// </summary>
		public override void HandleFluteNotes(int gNote, bool gGlow)
		{
			if(gGlow)
			{
				// Example with all six Glimming and glow notes 0x3E8, 0x65, 0xA, 0x6E, 0x3EA,
				// 0x3E8. The first 0x3E8 fails the check for symbol 6 and lights symbol 1, and the
				// next four light 2 to 5. The final 0x3E8 finds 1 to 5 shining, so symbol 6 shines
				// and the completion scripts start.
				switch (gNote)
				{
				// Note 0 is ignored in this branch and leaves the symbols unchanged.
				case 0:
					break;
				// This note serves both symbol 6 and symbol 1. Symbol 6 is tried first, and symbol
				// 1 only when symbol 6 is ready but lower symbols are not all shining.
				case 0x3E8:
					// If symbol 6 is neither Glimming nor Joyment, the note changes nothing
					// instead of resetting.
					if(SymbolDict["6"].MyStatus == Symbol.Status.Glimming || SymbolDict["6"].MyStatus == Symbol.Status.Joyment)
					{
						if(CheckPriorSymbols(6))
						{
							SymbolDict["6"].SetStatus(Symbol.Status.Shining);
						}
						else
						{
							if(SymbolDict["1"].MyStatus == Symbol.Status.Glimming || SymbolDict["1"].MyStatus == Symbol.Status.Joyment)
							{
								if(CheckPriorSymbols(1))
								{
									SymbolDict["1"].SetStatus(Symbol.Status.Shining);
								}
								else
								{
									ResetAllSymbols();
								}
							}
							else
							{
								ResetAllSymbols();
							}
						}
					}
					break;
				// The remaining notes map to one symbol each (2 to 5): it is promoted when ready
				// and all lower symbols shine, otherwise all six are reset.
				case 0x65:
					if(SymbolDict["2"].MyStatus == Symbol.Status.Glimming || SymbolDict["2"].MyStatus == Symbol.Status.Joyment)
					{
						if(CheckPriorSymbols(2))
						{
							SymbolDict["2"].SetStatus(Symbol.Status.Shining);
						}
						else
						{
							ResetAllSymbols();
						}
					}
					else
					{
						ResetAllSymbols();
					}
					break;
				case 0xA:
					if(SymbolDict["3"].MyStatus == Symbol.Status.Glimming || SymbolDict["3"].MyStatus == Symbol.Status.Joyment)
					{
						if(CheckPriorSymbols(3))
						{
							SymbolDict["3"].SetStatus(Symbol.Status.Shining);
						}
						else
						{
							ResetAllSymbols();
						}
					}
					else
					{
						ResetAllSymbols();
					}
					break;
				case 0x6E:
					if(SymbolDict["4"].MyStatus == Symbol.Status.Glimming || SymbolDict["4"].MyStatus == Symbol.Status.Joyment)
					{
						if(CheckPriorSymbols(4))
						{
							SymbolDict["4"].SetStatus(Symbol.Status.Shining);
						}
						else
						{
							ResetAllSymbols();
						}
					}
					else
					{
						ResetAllSymbols();
					}
					break;
				case 0x3EA:
					if(SymbolDict["5"].MyStatus == Symbol.Status.Glimming || SymbolDict["5"].MyStatus == Symbol.Status.Joyment)
					{
						if(CheckPriorSymbols(5))
						{
							SymbolDict["5"].SetStatus(Symbol.Status.Shining);
						}
						else
						{
							ResetAllSymbols();
						}
					}
					else
					{
						ResetAllSymbols();
					}
					break;
				// Any other note value restarts the sequence.
				default:
					ResetAllSymbols();
					break;
				}
			}
			else
			{
				// Without glow, a note only marks its symbol Glowing; 0x3E8 marks symbol 1, or
				// symbol 6 once symbol 1 already glows. Unlike the glow branch, note 0 falls to
				// the default and resets.
				switch (gNote)
				{
				case 0x3E8:
					if(SymbolDict["1"].MyStatus == Symbol.Status.Glowing)
					{
						SymbolDict["6"].SetStatus(Symbol.Status.Glowing);
					}
					else
					{
						SymbolDict["1"].SetStatus(Symbol.Status.Glowing);
					}
					break;
				case 0x65:
					SymbolDict["2"].SetStatus(Symbol.Status.Glowing);
					break;
				case 0xA:
					SymbolDict["3"].SetStatus(Symbol.Status.Glowing);
					break;
				case 0x6E:
					SymbolDict["4"].SetStatus(Symbol.Status.Glowing);
					break;
				case 0x3EA:
					SymbolDict["5"].SetStatus(Symbol.Status.Glowing);
					break;
				default:
					ResetAllSymbols();
					break;
				}
			}
			playedBefore = gNote;
		}
		
		/// <summary>
		/// Returns every symbol to Glimming, one of the two states the glow branch accepts for
		/// promotion.
		/// </summary>
		private void ResetAllSymbols()
		{
			SymbolDict["1"].SetStatus(Symbol.Status.Glimming);
			SymbolDict["2"].SetStatus(Symbol.Status.Glimming);
			SymbolDict["3"].SetStatus(Symbol.Status.Glimming);
			SymbolDict["4"].SetStatus(Symbol.Status.Glimming);
			SymbolDict["5"].SetStatus(Symbol.Status.Glimming);
			SymbolDict["6"].SetStatus(Symbol.Status.Glimming);
		}
		
		/// <summary>
		/// True when every symbol numbered below id shines, so id 1 passes with an empty loop. For
		/// id 6 the completion script blocks start here, before the caller sets symbol 6 to
		/// Shining.
		/// </summary>
		private bool CheckPriorSymbols(int id)
		{
			for(int ind = 1; ind < id; ++ind)
			{
				if(SymbolDict["" + ind].MyStatus != Symbol.Status.Shining)
				{
					return false;
				}
			}
			if(id == 6)
			{
				GameContainer.GetGC().ActLS.ActScriptHandler.StartScriptBlockWithID("LS14-FluteNoseSongCorrect");
				GameContainer.GetGC().ActLS.ActScriptHandler.StartScriptBlockWithID("LS14A-FluteNoseSongCorrect");
				GameContainer.GetGC().ActLS.ActScriptHandler.StartScriptBlockWithID("LS22-FluteNoseSongCorrect");
			}
			return true;
		}

		/// <summary>
		/// Symbols are disposed through the dictionary after both this object and gfxLayer drop
		/// their children, then CharacterObject.Dispose runs.
		/// </summary>
		public override void Dispose()
		{
			RemoveChildren();
            gfxLayer.RemoveChildren();
            gfxLayer = null;
			foreach(Symbol lSym in SymbolDict.Values)
			{
				lSym.Dispose();
			}
			base.Dispose();
		}
	}
}
