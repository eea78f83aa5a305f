/*
 * Finds, reads, writes and deletes save files, keyed by slot ID. LoadSaveFiles scans the save
 * folder once and maps each slot ID to its file path; GetSaveFileWithID and LoadSaveFileWithID
 * read files through that map. SaveStates reuses the last loaded document, or creates a new one.
 * It fills the document with a scaled-down screenshot, the shared game state and the current
 * location ID, writes it under the slot taken from GlobalSettings, and records the path in the
 * map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using RaltaVan.GameState;

namespace RaltaVan.SaveSystem
{
	public class SaveObjectHandler
	{
		/// <summary>
		/// Maps slot ID to full file path. LoadSaveFiles and SaveStates add entries, and
		/// DeleteSaveFileWithID removes them.
		/// </summary>
		private Dictionary<string, string> foundSaveObjects;
        
		/// <summary>
		/// Saving after a load reuses this document, so its SaveName and SaveID carry over into the
		/// new file.
		/// </summary>
		private SaveFileDocument   actSaveFileDoc;

		private bool saveFilesLoaded;

		public SaveObjectHandler()
		{
			foundSaveObjects = new Dictionary<string, string>();
			saveFilesLoaded = false;
		}

		public bool LoadSaveFileWithID(string gSFID)
		{
			actSaveFileDoc = GetSaveFileWithID(gSFID);

			if (actSaveFileDoc == null)
			{
				return false;
			}

		    GameStates.InitFromLoadedGS(actSaveFileDoc.Data);

			return true;
		}

		public SaveFileDocument GetSaveFileWithID(string gSFID)
		{
			string path;
			if (foundSaveObjects.TryGetValue(gSFID, out path))
			{
                return SaveFileSerializer.ReadObjectFromFile<SaveFileDocument>(path);
			}

			return null;
		}

        /// <summary>
        /// Screen.width / 5 is integer division before the float conversion. On 1920x1200 this
        /// gives 384x240, newHeight 384*0.5625=216 and rtTestHeight 24, so the read starts at y 12
        /// and keeps a vertically centred 16:9 strip. On 1920x1080 the offset is 0.
        /// </summary>
        private byte[] DrawToBitmapData()
        {
            //floor to int to prevent pixel warnings when taking screenshot
            float width = UnityEngine.Screen.width / 5;
            float height = UnityEngine.Screen.height / 5;

            var newWidth = width;
            var newHeight = newWidth * 0.5625f;

            var rtTestHeight = height - newHeight;

            //no need to render at fullres, make smaller
            var screenshotRT = RenderTexture.GetTemporary(Mathf.RoundToInt(width), Mathf.RoundToInt(height));
            // The camera is placed at the main camera's position and given its orthographicSize,
            // so it frames the same view.
            var screenshotCamGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ScreenshotCamera"),
                Camera.main.transform.position, Quaternion.identity);
            var screenshotCam = screenshotCamGO.GetComponent<Camera>();
            screenshotCam.orthographicSize = Camera.main.orthographicSize;

            var oldRT = screenshotCam.targetTexture;

            screenshotCam.targetTexture = screenshotRT;
            screenshotCam.Render();
            screenshotCam.targetTexture = oldRT;
            oldRT = RenderTexture.active;

            // ReadPixels reads from RenderTexture.active, so the temporary texture must be active
            // here. The previous active texture is put back after encoding.
            RenderTexture.active = screenshotRT;
            var cutTex = new Texture2D(screenshotRT.width, Mathf.RoundToInt(newHeight));
          
          cutTex.ReadPixels(new Rect(0, Mathf.RoundToInt(rtTestHeight / 2f), screenshotRT.width, newHeight), 0, 0);
          
            cutTex.Apply(false);
            var bytes = cutTex.EncodeToPNG();
            RenderTexture.active = oldRT;
            // Every call frees the Texture2D, the temporary render texture and the spawned camera
            // object.
            UnityEngine.Object.Destroy(cutTex);
            RenderTexture.ReleaseTemporary(screenshotRT);
            UnityEngine.Object.Destroy(screenshotCam.gameObject);
            return bytes;
        }

		public void SaveStates()
		{
            if (actSaveFileDoc == null)
            {
                Debug.LogWarning("SaveObjectHandler: actSaveFileDoc is null - creating new one!");
                actSaveFileDoc = new SaveFileDocument();
            }
            byte[] tempBitmapData = DrawToBitmapData();
		    actSaveFileDoc.screenShotByteArray = tempBitmapData;
			actSaveFileDoc.Data = GameStates.GetSharedGameDataInstance();
            // GameContainer.GetGC().ActLS must be non-null here, or this line throws.
            actSaveFileDoc.SaveDescription = GameContainer.GetGC().ActLS.lsID;

            // Slot "1" gives "saveFile-1.tiw2", which LoadSaveFiles parses back to slot "1".
            string fileName = "saveFile-" + GlobalSettings.GetSharedSettings().CurrentSaveSlot + ".tiw2";
            SaveFileSerializer.WriteObjectToFile(actSaveFileDoc, fileName);
            foundSaveObjects["" + GlobalSettings.GetSharedSettings().CurrentSaveSlot] = Path.Combine(SaveFileSerializer.SavegamePath, fileName);
		}
		
		public int GetSaveFileCount()
		{
			return foundSaveObjects.Count;
		}
		
		/// <summary>
		/// Logs an error when no text is found but still returns that null or empty string.
		/// </summary>
		public string GetLSDescription(string gLSID)
		{
			string tempStr = SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizedTextForSaveslot(gLSID, false);

			if (string.IsNullOrEmpty(tempStr))
			{
                Debug.LogError("did not find a viable description! " + gLSID);
			}

			return tempStr;
		}

		public bool DeleteSaveFileWithID(string gID)
		{
			string path;
			
			if (foundSaveObjects.TryGetValue(gID, out path))
			{
			    // Any exception from File.Delete returns false and leaves the map entry in place.
			    try
			    {
                    File.Delete(path);
                    foundSaveObjects.Remove(gID);
			        return true;
			    }
			    catch
			    {
			        return false;
			    }
			}
            Debug.LogError("SaveObjectHandler could not find file with id:"+gID);

			return false;
		}

		public int LoadSaveFiles()
		{
			// The folder is scanned only once per handler. Later calls return the cached count,
			// which is changed only by SaveStates and DeleteSaveFileWithID.
			if (saveFilesLoaded == false)
			{
                Directory.CreateDirectory(SaveFileSerializer.SavegamePath); // make sure folder exists
                var files = Directory.GetFiles(SaveFileSerializer.SavegamePath);
				foreach (var file in files)
				{
				    var tempFileNameFull = Path.GetFileName(file);
                    // For "saveFile-3.tiw2", splitting on '.' gives ["saveFile-3","tiw2"]. The
                    // part before '-' is "saveFile" and the slot ID is "3".
                    var tempNameArr = tempFileNameFull.Split('.');
					var tempName = tempNameArr[0].Split('-')[0];

					if (tempNameArr.Length > 1 && tempNameArr[1] == "tiw2" && tempName == "saveFile")
					{
                        foundSaveObjects[tempNameArr[0].Split('-')[1]] = file;
					}
				}
				saveFilesLoaded = true;
			}
			Debug.Log("foundsaveobjects:" + foundSaveObjects.Count);
			return foundSaveObjects.Count;
		}
	}
}
