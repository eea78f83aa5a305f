// Stand-in for Unity's engine statics (Time, Debug, Application, Input, Screen ...), enums and attributes, written from the project's calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)UnityPlayer.time;
		public static float deltaTime => UnityPlayer.deltaTime;
		public static float unscaledTime => (float)UnityPlayer.unscaledTime;
		public static float unscaledDeltaTime => UnityPlayer.unscaledDeltaTime;
		public static int frameCount => UnityPlayer.frameCount;

		public static float timeScale
		{
			get { return UnityPlayer.timeScale; }
			set { UnityPlayer.timeScale = value; }
		}
	}

	public static class Debug
	{
		/// <summary>
		/// A development build when the host is started with SELDEVEX_DEBUG_BUILD=1.
		/// </summary>
		public static bool isDebugBuild => Environment.GetEnvironmentVariable("SELDEVEX_DEBUG_BUILD") == "1";

		public static void Log(object message) => Write("", message);
		public static void Log(object message, Object context) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogWarning(object message, Object context) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogError(object message, Object context) => Write("Error: ", message);
		internal static void LogException(Exception exception) => Write("Exception: ", exception);

		/// <summary>
		/// DrawLine and DrawRay draw nothing here, while Unity draws them in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		static void Write(string gPrefix, object gMessage)
		{
			Console.Out.WriteLine(gPrefix + (gMessage ?? "Null"));
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// These are fixed values here, while Unity reports the device's real reachability and the
		/// system's language.
		/// </summary>
		public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("SELDEVEX_PERSISTENT_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "Seldevex");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit()
		{
			UnityPlayer.QuitRequested = true;
		}
	}

	public static class Input
	{
		const int MOUSE_0 = 323;
		static readonly HashSet<int> held = new HashSet<int>(), pending = new HashSet<int>(), down = new HashSet<int>();

		public static Vector3 mousePosition { get; set; }
		public static bool anyKeyDown => down.Count > 0;
		/// <summary>
		/// Keys come only from PressKey here, and each is down for one NextFrame; Unity reads real
		/// devices instead.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => down.Contains((int)key);
		public static bool GetMouseButtonDown(int button) => down.Contains(MOUSE_0 + button);
		public static void PressKey(KeyCode key) => Press((int)key);
		public static void ReleaseKey(KeyCode key) => held.Remove((int)key);
		public static void PressMouseButton(int button) => Press(MOUSE_0 + button);
		public static void ReleaseMouseButton(int button) => held.Remove(MOUSE_0 + button);

		static void Press(int gCode)
		{
			if (held.Add(gCode))
				pending.Add(gCode);
		}

		internal static void NextFrame()
		{
			down.Clear();
			down.UnionWith(pending);
			pending.Clear();
		}

		internal static void Clear()
		{
			held.Clear();
			pending.Clear();
			down.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		/// <summary>
		/// These are fixed values here, while Unity reports the monitor's current mode and the
		/// modes it supports.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
		public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, currentResolution };

		static Screen()
		{
			Clear();
		}

		/// <summary>
		/// This only stores the values; Unity also resizes the window.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Clear()
		{
			SetResolution(1920, 1080, false);
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public static class QualitySettings
	{
		public static string[] names => new[] { "Low", "Medium", "High" };

		/// <summary>
		/// This does nothing here, while Unity switches to that quality level.
		/// </summary>
		public static void SetQualityLevel(int index)
		{
		}
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			// Only these six built-in names are known here, so a layer that a Unity project
			// defines gives -1.
			return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }, layerName);
		}
	}

	public sealed class Ping
	{
		public Ping(string address)
		{
		}

		/// <summary>
		/// The ping never finishes here, unlike Unity, which sends it and reports its time.
		/// </summary>
		public bool isDone => false;
		public int time => -1;
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; } = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public sealed class Event
	{
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		French,
		German,
		Italian,
		Russian,
		Spanish,
		ChineseSimplified,
		ChineseTraditional,
		Unknown
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum CursorLockMode
	{
		None,
		Locked
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		MiddleLeft = 3,
		LowerCenter = 7
	}

	public enum FontStyle
	{
		Normal = 0,
		Italic = 2
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		WorldSpace = 2
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
	}
}
