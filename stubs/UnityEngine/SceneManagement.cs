// Stand-in for Unity's UnityEngine.SceneManagement (no scene files: the host fills a loaded scene on sceneLoaded),
// written from the project's calls.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, int> buildIndices = new Dictionary<string, int>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			new AsyncOperation(1, () => Load(sceneName, mode));
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return new AsyncOperation(2, () => Load(sceneName, LoadSceneMode.Single));
		}

		static void Load(string gName, LoadSceneMode gMode)
		{
			if (gMode == LoadSceneMode.Single)
				UnityPlayer.UnloadScene();
			// Build indices come from first-load order starting at 1, not from the build settings
			// as in Unity.
			if (!buildIndices.TryGetValue(gName, out int index))
				buildIndices[gName] = index = buildIndices.Count + 1;
			Debug.Log("Scene " + gName + " loaded (" + gMode + ")");
			sceneLoaded?.Invoke(new Scene { name = gName, buildIndex = index }, gMode);
			UnityPlayer.SendToActive(m => m.onLevelWasLoaded, index);
		}

		internal static void Clear()
		{
			buildIndices.Clear();
			sceneLoaded = null;
		}
	}
}
