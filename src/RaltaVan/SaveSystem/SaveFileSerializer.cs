/*
 * Stores the global settings and arbitrary objects as BinaryFormatter files under the app's
 * persistent data folder. Settings live at one fixed file, and other objects go into a savegames
 * folder. Every write goes through SerializeObject, which writes a .tmp sibling first and replaces
 * the target only after serialization succeeded. Reads go through DeserializeObject. Both attach a
 * binder that allows only the save model's own types, so a file naming any other type reads back
 * as default(T).
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace RaltaVan.SaveSystem
{
	public class SaveFileSerializer
	{
		private static readonly string settingsPath;
		public static readonly string SavegamePath;

		/// <summary>
		/// Both paths are built once, when the class is first used. SavegamePath ends with a
		/// separator, so callers append a bare file name.
		/// </summary>
		static SaveFileSerializer ()
		{
            settingsPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "TheInnerWorld2" + Path.DirectorySeparatorChar + "settings.tiw2";
            SavegamePath = Application.persistentDataPath + Path.DirectorySeparatorChar + "TheInnerWorld2" + Path.DirectorySeparatorChar + "savegames" + Path.DirectorySeparatorChar;
        }

		public static void WriteSettings (GlobalSettings gSettings)
		{
            Debug.Log("Path for storing settings.tiw2: {0}".F(settingsPath));
			// GetDirectoryName yields the TheInnerWorld2 folder, and CreateDirectory does nothing
			// if that folder already exists.
			Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));
			SerializeObject(gSettings, settingsPath);
		}

        public static bool SettingsFileExists()
        {
            return File.Exists(settingsPath);
        }

		/// <summary>
		/// There is no existence check here, and opening with FileMode.Open throws when the file is
		/// absent, so check SettingsFileExists first.
		/// </summary>
		public static GlobalSettings ReadSettings ()
		{
			return DeserializeObject<GlobalSettings>(settingsPath);
		}

		/// <summary>
		/// fileName is appended to SavegamePath, so "slot1" is written to ".../savegames/slot1".
		/// </summary>
		public static void WriteObjectToFile<T>(T toSaveObject, string fileName)
		{
            Directory.CreateDirectory(SavegamePath);
            SerializeObject(toSaveObject, SavegamePath + fileName);
		}

		public static T ReadObjectFromFile<T>(string fileName)
		{
            // fileName is used unchanged, so callers pass a full path such as SavegamePath + name.
            // A missing file yields default(T) instead of an exception.
            var fullPath = fileName;
            return File.Exists(fullPath) == false ? default(T) : DeserializeObject<T>(fullPath);
		}

		/// <summary>
		/// Ignores its argument, logs an error and always returns default(T).
		/// </summary>
		public static T ReadObjectFromGivenFile<T>(object tempFile)
		{
            Debug.LogError("ReadObjectFromGivenFile is possible deprecated.\n"+
                "Please tell jdoe who the caller is so further actions can be examined.");
 
            return default(T);
		}
		
		private static void SerializeObject<T>(T obj, string fullPath)
		{
            Debug.Log("Saving: " + fullPath);

            // ChangeExtension swaps the extension: ".../settings.tiw2" becomes ".../settings.tmp".
            var tempPath = Path.ChangeExtension(fullPath, ".tmp");
            var streamWriter = new FileStream(tempPath, FileMode.Create);
			var formatter = new BinaryFormatter();
			formatter.Binder = new VersionDeserializationBinder();
            
			try
			{
				formatter.Serialize(streamWriter, obj);
            }
			catch (SerializationException e)
			{
                // On failure the partial temp file is removed and the existing target file is left
                // as it was.
                Debug.LogError("Failed to serialize. Reason: " + e.Message);
				streamWriter.Close();
				File.Delete(tempPath);
				return;
			}
			finally
			{
				streamWriter.Close();
            }

			// delete old file to prevent save game from being deleted
			if (File.Exists(fullPath))
			{
				File.Delete(fullPath);
			}
			// File.Move refuses an existing destination, which is why the old file is deleted just
			// before it.
			File.Move(tempPath, fullPath);
		}

		private static T DeserializeObject<T>(string fullPath)
		{
            var streamReader= new FileStream(fullPath, FileMode.Open);
			try
			{
                var formatter = new BinaryFormatter();
			    formatter.Binder = new VersionDeserializationBinder();
				// Only SerializationException is caught below. A failed cast or an IO error
				// propagates to the caller.
				return (T) formatter.Deserialize(streamReader);
			}
			catch (SerializationException e)
			{
                Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
			}
			finally
			{
				streamReader.Close();
			}
			return default(T);
		}
		
		sealed class VersionDeserializationBinder : SerializationBinder 
        { 
            /// <summary>
            /// When either name is empty, returning null leaves type resolution to the formatter's
            /// default.
            /// </summary>
            public override Type BindToType( string assemblyName, string typeName)
            { 
                if ( !String.IsNullOrEmpty(assemblyName) && !String.IsNullOrEmpty(typeName) ) 
                { 
                    Type typeToDeserialize = null; 

                    // The following line of code returns the type: the game's own from this
                    // assembly, a collection of them from the assembly the file names.
                    typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, Assembly.GetExecutingAssembly().FullName)) ?? Type.GetType(String.Format("{0}, {1}", typeName, assemblyName)); 

                    // Only the save model's own types may be built from a file; any other name
                    // makes the file unreadable, as a damaged one is.
                    if (typeToDeserialize == null || !IsSaveType(typeToDeserialize))
                        throw new SerializationException("Not a save file type: " + typeName);

                    return typeToDeserialize; 
                }

                return null;
            } 

            /// <summary>
            /// Arrays are judged by their element type, and System.Collections.Generic types by
            /// every type argument. For example, List&lt;string&gt; passes, but
            /// Dictionary&lt;string, Uri&gt; fails because Uri is not allowed. A namespace prefix
            /// also admits any nested namespace.
            /// </summary>
            private static bool IsSaveType(Type gType)
            {
                if (gType.IsArray)
                    return IsSaveType(gType.GetElementType());
                if (gType.IsGenericType && gType.Namespace == "System.Collections.Generic")
                    return Array.TrueForAll(gType.GetGenericArguments(), IsSaveType);
                return gType.IsPrimitive || gType == typeof(string) || gType == typeof(object) || gType == typeof(Vector3Serializer)
                    || gType.FullName.StartsWith("RaltaVan.SaveSystem.") || gType.FullName.StartsWith("RaltaVan.GameState.");
            }
        }
	}
}
