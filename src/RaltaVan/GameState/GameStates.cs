using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using RaltaVan.HelpSystem;

#if UNITY_EDITOR

using UnityEditor;

#endif

namespace RaltaVan.GameState
{
    [Serializable()]
    public class GameStates :
        ISerializable, IDeserializationCallback
    {

		public const int NOT_FOUND = 999;
        public Dictionary<string, object> LsSpecDataSets;
        public Dictionary<string, GameStateDialogueSet> DialogueSpecDataSets;
        public Dictionary<string, GameStateInventorySet> InventorySpecDataSets;
         public string CurrentLSID;

        [NonSerialized()] private static GameStates _sharedGameDataInstance;

        private Vector3Serializer _currentRobertPos, _currentHackPos, _currentLauraPos;

        public Vector3 CurrentRobertPos
        {
            get { return _currentRobertPos.V3; }
            set { _currentRobertPos.V3 = value; }
        }
        public Vector3 CurrentLauraPos
        {
            get { return _currentLauraPos.V3; }
            set { _currentLauraPos.V3 = value; }
        }
        public Vector3 CurrentHackPos
        {
            get { return _currentHackPos.V3; }
            set { _currentHackPos.V3 = value; }
        }
        private Dictionary<string, string> customDataSet;//  STRING, STRING!
        private string[] _loadedDialogueKeys;
        private GameStateDialogueSet[] _loadedDialogueSets;

        #region Singleton / Creation

        private GameStates()
        {
            if ( _sharedGameDataInstance != null )
            {
                Debug.LogError("* CRIT - ERROR: GameStates->NEW INSTANCE OF GAMESTATES WAS CREATED!");
            }
            LsSpecDataSets = new Dictionary<string, object>();
            DialogueSpecDataSets = new Dictionary<string, GameStateDialogueSet>();
            InventorySpecDataSets = new Dictionary<string, GameStateInventorySet>();
            customDataSet = new Dictionary<string, string>();
            CurrentLSID = "EMPTY";
            #region ResetPLayerPos

            _currentRobertPos = new Vector3Serializer();
            CurrentRobertPos = Vector3.zero;
            _currentLauraPos = new Vector3Serializer();
            CurrentLauraPos = Vector3.zero;
            _currentHackPos = new Vector3Serializer();
            CurrentHackPos = Vector3.zero;

            #endregion
        }

        public GameStates(SerializationInfo info, StreamingContext context)
        {
            // CUSTOM GAMESTATESDATASET
            customDataSet = new Dictionary<string, string>();

            string[] keys = (string[]) info.GetValue("customDataSetKeys", typeof(string[]));
            string[] values = (string[]) info.GetValue("customDataSetValues", typeof(string[]));

            customDataSet.AddArrays(keys, values);

            // LSSPEC DATASET
            LsSpecDataSets = new Dictionary<string, object>();

            keys = (string[]) info.GetValue("LsSpecDataSetsKeys", typeof(string[]));
            object[] stateValues = (object[]) info.GetValue("LsSpecDataSetsValues", typeof(object[]));
            LsSpecDataSets.AddArrays(keys, stateValues);

            // INVENTORYSPEC DATASET
            InventorySpecDataSets = new Dictionary<string, GameStateInventorySet>();

            keys = (string[]) info.GetValue("InventorySpecDataSetsKeys", typeof(string[]));
            GameStateInventorySet[] state = (GameStateInventorySet[]) info.GetValue("InventorySpecDataSetsValues",
                typeof(GameStateInventorySet[]));
            InventorySpecDataSets.AddArrays(keys, state);
            // DIALOGUESPEC DATASET
            DialogueSpecDataSets = new Dictionary<string, GameStateDialogueSet>();

            keys = (string[]) info.GetValue("DialogueSpecDataSetsKeys", typeof(string[]));
            // The sets are themselves ISerializable and still unset here; OnDeserialization adds them.
            _loadedDialogueKeys = keys;
            _loadedDialogueSets = (GameStateDialogueSet[]) info.GetValue("DialogueSpecDataSetsValues",
                typeof(GameStateDialogueSet[]));

            CurrentLSID = (string) info.GetValue("CurrentLSID", typeof(string));

            _currentRobertPos = (Vector3Serializer) info.GetValue("CurrentRobertPos", typeof(Vector3Serializer));
            _currentLauraPos = (Vector3Serializer) info.GetValue("CurrentLauraPos", typeof(Vector3Serializer));
            _currentHackPos = (Vector3Serializer) info.GetValue("CurrentHackPos", typeof(Vector3Serializer));
        }

		public void OnDeserialization(object sender)
		{
			DialogueSpecDataSets.AddArrays(_loadedDialogueKeys, _loadedDialogueSets);
		}

		public static void ClearSharedGameDataInstance()
		{
			_sharedGameDataInstance = null;
		}

        public static GameStates GetSharedGameDataInstance()
        {
            return _sharedGameDataInstance ?? ( _sharedGameDataInstance = new GameStates() );
        }

        public static GameStates InitFromLoadedGS( GameStates gGS )
        {
            _sharedGameDataInstance = gGS;
            return _sharedGameDataInstance;
        }

        #endregion

        #region Custom Dataset

        public bool SetCustomDataSetEntry( string gDSName, string gValue )
        {
            bool result = false;
            string entry;
            if ( customDataSet.TryGetValue( gDSName, out entry ) )
            {
                result = true;
            }
            customDataSet[gDSName] = gValue;
            return result;
        }

        public string GetCustomDataSetEntry( string gDSName )
        {
            string result = "EMPTY";
            string entry;
            if ( customDataSet.TryGetValue( gDSName, out entry ) )
            {
                result = entry;
            }
            return result;
        }

        #endregion

        #region Helper Functions
        public void UpdateCurentLSID( string gString )
        {
            CurrentLSID = gString;
        }
        public void UpdateCurrentPlayerPosX( int gX, int gY, string charId = "CH_00" )
        {
            switch ( charId )
            {
                case "CH_10":
                    CurrentLauraPos = new Vector3( gX, gY );
                    break;
                case "CH_20":
                    CurrentHackPos = new Vector3( gX, gY );
                    break;
                default:
                    CurrentRobertPos = new Vector3( gX, gY );
                    break;
            }
        }
        public void UpdateCurrentPlayerPosX( Vector3 newPos, string charId = "CH_00" )
        {
            switch ( charId )
            {
                case "CH_10":
                    CurrentLauraPos = newPos;
                    break;
                case "CH_20":
                    CurrentHackPos = newPos;
                    break;
                default:
                    CurrentRobertPos = newPos;
                    break;
            }
        }

        #endregion

        #region spec dataset handling

        public void SetDataSet( string gID, object gObj, string gLSID )
        {
	        object lInterfaceObj;
            if ( LsSpecDataSets.TryGetValue( gLSID, out lInterfaceObj ) )
            {
                GameStateSpecificSet gsSet   = lInterfaceObj as GameStateSpecificSet;
                gsSet.DataSet[gID] = gObj;
            }
            else
            {
                GameStateSpecificSet gsSet   = new GameStateSpecificSet( gLSID );
                gsSet.DataSet[gID] = gObj;
                LsSpecDataSets[gLSID] = gsSet;
            }
        }

        public void UpdateItemData( string gITID, ItemDataType gType, int newVal, string owner = "" )
        {
	        GameStateInventorySet gStateSet;
            if ( !InventorySpecDataSets.TryGetValue( gITID, out gStateSet ) )
            {
                gStateSet   = new GameStateInventorySet( gITID );
                InventorySpecDataSets[gITID] = gStateSet;
            }
            switch ( gType )
            {
                case ItemDataType.Got:
                    gStateSet.GotCount = newVal;
                    break;
                case ItemDataType.Spent:
                    gStateSet.SpentCount = newVal;
                    break;
                case ItemDataType.Looked:
                    gStateSet.LookedCount = newVal;
                    break;
                case ItemDataType.Used:
                    gStateSet.UsedCount = newVal;
                    break;
                default:
                    Debug.LogError("GameStates: ERROR! Wrong it Data TYPE!");
                    break;

            }
            gStateSet.owner = owner;
        }

        public void SetItemInInventoryStatFor( string gITID, bool gII )
        {
	        GameStateInventorySet gStateSet;
            if ( !InventorySpecDataSets.TryGetValue( gITID, out gStateSet ) )
            {
                gStateSet   = new GameStateInventorySet( gITID );
                InventorySpecDataSets[gITID] = gStateSet;
            }
            gStateSet.CurrentInInventory = gII;
        }

        public int GetItemData( string gITID, ItemDataType gType )
        {
	        GameStateInventorySet gStateSet;

            if ( InventorySpecDataSets.TryGetValue( gITID, out gStateSet ) )
            {
                switch ( gType )
                {
                    case ItemDataType.Got:
                        return gStateSet.GotCount;
                    case ItemDataType.Spent:
                        return gStateSet.SpentCount;
                    case ItemDataType.Looked:
                        return gStateSet.LookedCount;
                    case ItemDataType.Used:
                        return gStateSet.UsedCount;
                    case ItemDataType.InInventory:
                        return gStateSet.CurrentInInventory.ToInt();
                    default:
                        Debug.LogError("UFGameStates: ERROR! Wrong it Data TYPE!");
                        break;

                }
            }
            return 0;
        }

        public List<string> GetItemsIDcurrentlyInInventory()
        {
            var resultList = new List<string>();

            foreach (KeyValuePair<string, GameStateInventorySet> keyValue in InventorySpecDataSets)
            {
                GameStateInventorySet gStateSet   = keyValue.Value;
                if ( gStateSet.CurrentInInventory && gStateSet.owner == GameContainer.GetGC().ActInterface.actItemCont.Owner )
                {
                    resultList.Add( gStateSet.ItemID );
                }
            }

            return resultList;
        }

        public int CheckForDialogueDataAvailible( string gDID )
        {
            GameStateDialogueSet gStateSet;
            if ( DialogueSpecDataSets.TryGetValue( gDID, out gStateSet ) )
            {
                return 1;
            }

            return NOT_FOUND;
        }

        public void SetTopicCount( string gTID, int gTC, string gDID )
        {
	        GameStateDialogueSet gStateSet;
            if ( DialogueSpecDataSets.TryGetValue( gDID, out gStateSet ) )
            {
                gStateSet.SetTopicCountForID( gTID, gTC );
            }
            else
            {
                gStateSet = new GameStateDialogueSet(gDID);
                gStateSet.SetTopicCountForID(gTID, gTC);
                DialogueSpecDataSets[gDID] = gStateSet;
            }
        }

        public void SetRealTopicCount( string gTID, int gTC, string gDID )
        {
	        GameStateDialogueSet gStateSet;
            if ( DialogueSpecDataSets.TryGetValue( gDID, out gStateSet ) )
            {
                gStateSet.SetRealTopicCountForID( gTID, gTC );
            }
            else
            {
                gStateSet   = new GameStateDialogueSet( gDID );
                gStateSet.SetRealTopicCountForID( gTID, gTC );
                DialogueSpecDataSets[gDID] = gStateSet;
            }
        }

        public void SetTopicEnabled( string gTID, bool gEnabled, string gDID )
        {
            TopicState newState = gEnabled ? TopicState.Enabled : TopicState.Disabled;
	        GameStateDialogueSet gStateSet;
            if ( DialogueSpecDataSets.TryGetValue( gDID, out gStateSet ) )
            {
                gStateSet.SetTopicEnabledStateForID( gTID, newState );
            }
            else
            {
                Debug.Log("not found DSPEC dataset " + gDID + "so create one!" + gDID );
                gStateSet   = new GameStateDialogueSet( gDID );
                gStateSet.SetTopicEnabledStateForID( gTID, newState );
                DialogueSpecDataSets[gDID] = gStateSet;
            }
        }

        public void SetTopicGreyedOut( string gTID, bool gGOS, string gDID )
        {
	        GameStateDialogueSet gStateSet;
            if ( DialogueSpecDataSets.TryGetValue( gDID, out gStateSet ) )
            {
                gStateSet.SetTopicGreyedOutStateForID( gTID, gGOS );
            }
            else
            {
                gStateSet   = new GameStateDialogueSet( gDID );
                gStateSet.SetTopicGreyedOutStateForID( gTID, gGOS );
                DialogueSpecDataSets[gDID] = gStateSet;
            }
        }

        public bool GetBoolValForKey( string gKey, string gLSID )
        {
            var boolval = false;
	        GameStateSpecificSet gsc;
			object lInterfaceObj;
            if ( !LsSpecDataSets.TryGetValue( gLSID, out lInterfaceObj ) )
            {
                return false;
            }

            gsc = lInterfaceObj as GameStateSpecificSet;
            string val;
	        object newObj;
    		if ( gsc.DataSet.TryGetValue( gKey, out newObj ) )
            {
                val = newObj as string;
                if ( val == "YES" )
                {
                    boolval = true;
                }
                else if ( val == "NO" )
                {
                    boolval = false;
                }
            }
            else
            {
                Debug.LogError( "GameStates ERROR: Did not find BoolVal: " + gKey + "inScreen: " + gLSID );
                return false;
            }
            return boolval;
        }

        public void AddGFXID( string gGFXID, string gLSID )
        {
	        object lInterfaceObj;
            if ( LsSpecDataSets.TryGetValue( gLSID, out lInterfaceObj ) )
            {
                GameStateSpecificSet gsSet = lInterfaceObj as GameStateSpecificSet;
                gsSet.AddGFXID( gGFXID );
            }
        }

        public void RemGFXID( string gGFXID, string gLSID )
        {
	        object lInterfaceObj;
            if ( LsSpecDataSets.TryGetValue( gLSID, out lInterfaceObj ) )
            {
                GameStateSpecificSet gsSet = lInterfaceObj as GameStateSpecificSet;
                gsSet.RemoveGFXID( gGFXID );
            }
        }

        public bool CheckIfLS( string gLSID, string gGFX )
        {
	        GameStateLSSet gLSSet;
            object lso;
            if ( !LsSpecDataSets.TryGetValue( gLSID + "-data", out lso ) )
            {
                gLSSet = new GameStateLSSet( gLSID );
                LsSpecDataSets[gLSID + "-data"] = gLSSet;
            }
            else
            {
                gLSSet = lso as GameStateLSSet;
                return gLSSet.GetLSObjectObjectWithID( gGFX ).OnScreen;
            }
            return false;
        }

        public GameStateLSSet GetLSSetForID( string gLSID )
        {
            if ( gLSID == null || gLSID == "null" )
            {
                Debug.LogError( "UFGameStates -> CRIT ERROR! gLSID = null!!!!" );
                return null;
            }
	        GameStateLSSet gLSSet;

            object lso;
            if ( !LsSpecDataSets.TryGetValue( gLSID + "-data", out lso ) )
            {
                gLSSet = new GameStateLSSet( gLSID );
                LsSpecDataSets[gLSID + "-data"] = gLSSet;
            }
            else
            {
                gLSSet = lso as GameStateLSSet;
            }
            return gLSSet;
        }

        public bool GetActiveStateForIA( string iaID, string gLSID  )
        {
            bool active = false;
	        GameStateLSSet gLSSet;
            object lso;
            if ( !LsSpecDataSets.TryGetValue( gLSID + "-data", out lso ) )
            {
                return false;
            }

            gLSSet = lso as GameStateLSSet;
            active = gLSSet.GetActiveStatusForID( iaID );

            return active;
        }

        public int GetTalkedCountForTopic( string gKey, string gDID )
        {
            int result = NOT_FOUND;
	        GameStateDialogueSet gStateSet;
            if ( !DialogueSpecDataSets.TryGetValue( gDID, out gStateSet ) )
            {
                gStateSet = new GameStateDialogueSet( gDID );
                DialogueSpecDataSets[gDID] = gStateSet;
                result = 0;
            }
            else
            {
                result = gStateSet.GetTopicCountForID( gKey );
            }
            return result;
        }

        public int GetRealTalkedCountForTopic( string gKey, string gDID )
        {
            int result = NOT_FOUND;
	        GameStateDialogueSet gStateSet;
            if ( !DialogueSpecDataSets.TryGetValue( gDID, out gStateSet ) )
            {
                gStateSet = new GameStateDialogueSet( gDID );
                DialogueSpecDataSets[gDID] = gStateSet;
                result = 0;
            }
            else
            {
                result = gStateSet.GetRealTopicCountForID( gKey );
            }

            return result;
        }

        public TopicState GetTopicState( string gKey, string gDID )
        {
            TopicState result = TopicState.NotFound;
            Debug.Log( "AFGameStates: GET TOPIC STATE FOR " + gKey + "in Dialogue " + gDID );
	        GameStateDialogueSet gStateSet;
            if ( !DialogueSpecDataSets.TryGetValue( gDID, out gStateSet ) )
            {
                gStateSet = new GameStateDialogueSet( gDID );
                DialogueSpecDataSets[gDID] = gStateSet;
                result = gStateSet.GetTopicEnabledStateForID( gKey );
            }
            else
            {
                result = gStateSet.GetTopicEnabledStateForID( gKey );
            }
            return result;
        }

        public bool GetGreyedOutForTopic( string gKey, string gDID )
        {
            var result = false;
	        GameStateDialogueSet gStateSet;
            if ( !DialogueSpecDataSets.TryGetValue( gDID, out gStateSet ) )
            {
                gStateSet = new GameStateDialogueSet( gDID );
                DialogueSpecDataSets[gDID] = gStateSet;
                result = false;
            }
            else
            {
                result = gStateSet.GetGreyedOutStateForID( gKey );
            }
            return result;
        }

        #endregion

        #region Conditions

        /// <summary>
        /// GetResultOfCondition
        /// The public function to check wether or not a Condition is true!
        /// </summary>
        /// <param name="gCond">G condition.</param>
        public bool GetResultOfCondition( Condition gCond )
        {
            if ( gCond.ParamA == "ALWAYS" )
            {
                return true;
            }

            if ( gCond.ParamA == "ELSE" )
            {
                return true;
            }

            return ExecuteCompareFunction( gCond );
        }

        public bool ExecuteCompareFunction( Condition gCond )
        {
            var result = false;
            switch ( gCond.@operator )
            {
                case ConditionOp.Equals:
                    #region Equals Function

                    result = GetIntValFromName(gCond.ParamA) == GetIntValFromName( "" + gCond.ParamB );

                    #endregion
                    break;
                case ConditionOp.Minor:
                    #region Minor Function

                    result = GetIntValFromName(gCond.ParamA) < GetIntValFromName( "" + gCond.ParamB );

                    #endregion
                    break;
                case ConditionOp.Greater:
                    #region Greater Function

                    result = GetIntValFromName(gCond.ParamA) > GetIntValFromName( "" + gCond.ParamB );

                    #endregion
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        public int GetIntValFromName( string gName )
        {
            var intVal = 0;
            string nameToFunc = gName.Substring( 0, 1 );
            int result;
            if ( int.TryParse(nameToFunc, out result ) )
            {
                intVal = int.Parse( gName );
                return intVal;
            }

            if ( gName == "YES" )
            {
                intVal = 1;
            }
            else if ( gName == "NO" )
            {
                intVal = 0;
            }
            else if ( nameToFunc == "D" )
            {
                string[] sep = gName.Split( new[]
                {
                    '_'
                } );
                string gDID = sep[0] + "_" + sep[1];
                string gTID = gName.Substring( gDID.Length + 1, gName.Length - gDID.Length - 1 );

                string[] sep2 = gTID.Split(new[]
                {
                    '-'
                });
                gTID = sep2[0];
                intVal = GetRealTalkedCountForTopic(gDID + "_" + gTID, gDID);
                if (intVal < 0)
                {
                    intVal = 0;
                }
            }
            else if ( nameToFunc == "I" )
            {
                string[] sep = gName.Split(new[]
                {
                    '_'
                });
                string restStr = sep[1];
                string[] sep3 = restStr.Split(new[]
                {
                    '-'
                });
                string itemID = sep3[0];
                string searchMod = sep3[1];
                if (searchMod == "count")
                {
                    intVal = GameContainer.GetGC().ActInterface.RecieveItemCountForID(int.Parse(itemID));
                }
                else if (searchMod == "got")
                {
                    intVal = GetItemData("IT_" + itemID, ItemDataType.Got);
                }
                else if (searchMod == "spent")
                {
                    intVal = GetItemData("IT_" + itemID, ItemDataType.Spent);
                }
                else if (searchMod == "looked")
                {
                    intVal = GetItemData("IT_" + itemID, ItemDataType.Looked);
                }
                else if (searchMod == "used")
                {
                    intVal = GetItemData("IT_" + itemID, ItemDataType.Used);
                }
            }
            else if ( nameToFunc == "S" )
            {
                string[] sep = gName.Split(new[]
                {
                    '-'
                });
                var tempScript = string.Empty;
                string[] sep3;

                var scrID = string.Empty;
                for (var i = 1; i < sep.Length - 1; i++)
                {
                    tempScript += sep[i];
                    tempScript += "-";
                }

                nameToFunc = tempScript.Substring(0, 1);
                if (nameToFunc != "L")
                {
                    sep3 = tempScript.Split(new[]
                    {
                        '_'
                    });
                    scrID = sep3[1];
                    scrID = "LS" + scrID.Split(new[]
                    {
                        '.'
                    })[0];
                    tempScript = tempScript.Substring(0, tempScript.Length - 1);
                }
                else
                {
                    sep3 = tempScript.Split(new[]
                    {
                        '-'
                    });
                    scrID = sep3[0];
                    tempScript = tempScript.Substring(0, tempScript.Length - 1);
                }
                intVal = GetLSSetForID(scrID).GetScriptCountStateForID(tempScript);
            }
            else if ( nameToFunc == "L" )
            {
                var gfxID = gName.Substring(0, 2);

                if (gfxID == "LS")
                {
                    // an LS!
                    string[] sep2 = gName.Split(new[]
                        {
                            '-'
                        }
                    );
                    var gfxReturnValue = CheckIfLS( sep2[0], sep2[2] );
                    intVal = gfxReturnValue.ToInt();
                }
                else
                {
                    // an GFX!!
                    string[] sep2 = gName.Split(new[]
                        {
                            '-'
                        }
                    );
                    var gfxReturnValue = GetBoolValForKey( sep2[0],"LS01" );
                    intVal = gfxReturnValue.ToInt();

                }
                return intVal;
            }
            else if ( nameToFunc == "M" )
            {
                string[] sep = gName.Split(new[]
                {
                    '-'
                });
                bool globalComp = GetBoolValForKey(sep[0], "LSXX");

                return globalComp.ToInt();
            }
            else if ( nameToFunc == "G" )
            {
                string[] sep = gName.Split(new[]
                {
                    '.'
                });
                string lsID = sep[0];
                lsID = lsID.Substring( 3 );
                string iaID = gName.Split( new[]
                {
                    '-'
                } )[0];
                bool iAAvail = GetActiveStateForIA( iaID, "LS" + lsID );
                intVal = iAAvail.ToInt();
            }
            return intVal;
        }

        public bool GetBoolValForName( string gName )
        {
            bool result = false;
            int toCheck = 0;
            toCheck = gName.IndexOf( "=" );
            if ( toCheck != -1 )
            {
                string[] sep = gName.Split(new[]
                {
                    '='
                });
                string rev = sep[0];
                string fin = sep[1];
                bool revBool = GetBoolValForName( rev );
                bool finBool = GetBoolValForName( fin );
                if ( revBool == finBool )
                {
                    result = true;
                }
                else {
                    result = false;
                }
                return result;
            }

            string nameToFunc = gName.Substring( 0, 1 );
            int num;
            if (int.TryParse(nameToFunc, out num))
            {
                if (int.Parse(gName) < 1)
                {
                    result = false;
                }
                else
                {
                    result = true;
                    return result;
                }
            }
            if (nameToFunc == "G")
            {
                // in game item check (IA availible in screen?)
                string[] sep = gName.Split(new[]
                {
                    '.'
                });
                string lsID = sep[0];
                lsID = lsID.Substring(3);
                string iaID = gName.Split(new[]
                {
                    '-'
                })[0];
                bool iAAvail = GetActiveStateForIA(iaID, "LS" + lsID);
                result = iAAvail;
            }
            else if (nameToFunc == "L")
            {
                // an LS or GFXID!
                nameToFunc = gName.Substring(0, 2);

                if (nameToFunc == "LS")
                {
                    // an LS!
                    string[] sep3 = gName.Split(new[]
                    {
                        '-'
                    }
                    );
                    var gfxReturnValue = CheckIfLS(sep3[0], sep3[2]);
                    result = gfxReturnValue;
                }
                else
                {
                    // an GFX!!
                    string[] sep3 = gName.Split(new[]
                        {
                            '-'
                        }
                    );
                    var gfxReturnValue = GetBoolValForKey(sep3[0], "LS01");
                    result = gfxReturnValue;
                }
            }
            else if (nameToFunc == "I")
            {
                // an item check
                string[] sep = gName.Split(new[]
                {
                    '_'
                });
                string restStr = sep[1];
                string[] sep3 = restStr.Split(new[]
                {
                    '-'
                });
                string itemID = sep3[0];
                string searchMod = sep3[1];
                if (searchMod == "count")
                {
                    result = GameContainer.GetGC().ActInterface.RecieveItemCountForID(int.Parse(itemID)).ToBool();
                }
                else if (searchMod == "got")
                {
                    result = GetItemData("IT_" + itemID, ItemDataType.Got).ToBool();
                }
                else if (searchMod == "spent")
                {
                    result = GetItemData("IT_" + itemID, ItemDataType.Spent).ToBool();
                }
                else if (searchMod == "looked")
                {
                    result = GetItemData("IT_" + itemID, ItemDataType.Looked).ToBool();
                }
                else if (searchMod == "used")
                {
                    result = GetItemData("IT_" + itemID, ItemDataType.Used).ToBool();
                }
            }
            else if (nameToFunc == "M")
            {
                string[] sep = gName.Split(new[]
                {
                    '-'
                });
                bool globalComp = GetBoolValForKey(sep[0], "LSXX");
                result = globalComp;
            }
            else if (gName == "YES")
            {
                result = true;
            }
            else if (gName == "NO")
            {
                result = false;
            }
            return result;
        }

        #endregion

        #region Helper functions

        public bool IsNumeric( string inputString )
        {
            int intValue;
            return int.TryParse( inputString, out intValue );
        }

        #endregion

        // IMPORTANT METHOD!!!!!
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
	        string[] keys;
            string[] values;
            customDataSet.ToArrays( out keys, out values );
            info.AddValue( "customDataSetKeys", keys, typeof(string[]) );
            info.AddValue( "customDataSetValues", values, typeof(string[]) );

            object[] stateValues;
            LsSpecDataSets.ToArrays( out keys, out stateValues );
            info.AddValue( "LsSpecDataSetsKeys", keys, typeof(string[]) );
            info.AddValue( "LsSpecDataSetsValues", stateValues, typeof(object[]) );

            GameStateInventorySet[] states;
            InventorySpecDataSets.ToArrays( out keys, out states );
            info.AddValue( "InventorySpecDataSetsKeys", keys, typeof(string[]) );
            info.AddValue( "InventorySpecDataSetsValues", states, typeof(GameStateInventorySet[]) );

            GameStateDialogueSet[] dstates;
            DialogueSpecDataSets.ToArrays( out keys, out dstates );
            info.AddValue( "DialogueSpecDataSetsKeys", keys, typeof(string[]) );
            info.AddValue( "DialogueSpecDataSetsValues", dstates, typeof(GameStateDialogueSet[]) );

            info.AddValue( "CurrentLSID", CurrentLSID, typeof(string) );

            info.AddValue( "CurrentRobertPos", _currentRobertPos, typeof(Vector3Serializer) );
            info.AddValue( "CurrentLauraPos", _currentLauraPos, typeof(Vector3Serializer) );
            info.AddValue( "CurrentHackPos", _currentHackPos, typeof(Vector3Serializer) );
        }
    }
}
