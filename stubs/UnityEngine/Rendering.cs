// Stand-in for Unity's drawing and media types (they hold their values; audio and movies advance through the frame loop),
// written from the project's calls.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in UnityPlayer.objects)
					if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled)
						return c;
				return null;
			}
		}

		public float nearClipPlane { get; set; } = 0.3f;
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }

		/// <summary>
		/// Draws nothing, unlike Unity's Render, so targetTexture and RenderTexture.active keep
		/// whatever they held before.
		/// </summary>
		public void Render()
		{
		}

		/// <summary>
		/// Both conversions give back the point unchanged, unlike Unity, which projects it through
		/// the camera's view and projection.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public Camera worldCamera { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool blocksRaycasts { get; set; } = true;
		public bool interactable { get; set; } = true;
	}

	public class Renderer : Component
	{
		public string sortingLayerName { get; set; } = "Default";
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;

		/// <summary>
		/// The Animator calls do nothing here, so no state or parameter ever changes, unlike Unity.
		/// </summary>
		public void Play(string stateName)
		{
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
		}

		public void Rebind()
		{
		}

		public void SetBool(string name, bool value)
		{
		}

		public void SetTrigger(string name)
		{
		}
	}

	public sealed class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant)
			{
			}
		}

		public struct EmissionModule
		{
			public MinMaxCurve rateOverTime { get; set; }
		}

		public struct Particle
		{
			public Vector3 velocity { get; set; }
		}

		public EmissionModule emission { get; } = new EmissionModule();
		public int particleCount => 0;
		public Color startColor { get; set; }
		public float startDelay { get; set; }

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public int GetParticles(Particle[] particles) => 0;

		public void SetParticles(Particle[] particles, int size)
		{
		}
	}

	public sealed class Sprite : Object
	{
		public Bounds bounds { get; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
		}

		public void Apply(bool updateMipmaps = true)
		{
		}

		/// <summary>
		/// Gives the same eight bytes whatever the pixels are, and LoadImage reports success
		/// without reading its data, where Unity encodes and decodes the image.
		/// </summary>
		public byte[] EncodeToPNG() => new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
		public bool LoadImage(byte[] data) => true;

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}
	}

	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int width, int height) => new RenderTexture { width = width };

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}

	public sealed class Font : Object
	{
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public sealed class AudioClip : Object
	{
		public float length => 1f;
	}

	public sealed class AudioSource : Behaviour, IPlayable
	{
		[NonSerialized] bool playing, paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float time { get; set; }
		public bool isPlaying => playing && !paused;

		public void Play()
		{
			if (clip == null)
				return;
			if (isPlaying)
				time = 0;
			playing = true;
			paused = false;
			UnityPlayer.Play(this);
		}

		public void Stop()
		{
			playing = paused = false;
			time = 0;
		}

		public void Pause()
		{
			paused = playing;
		}

		public void UnPause()
		{
			paused = false;
		}

		bool IPlayable.Advance(float gSeconds)
		{
			if (destroyed || !playing)
				return false;
			if (paused)
				return true;
			float length = clip == null ? 0f : clip.length;
			time += gSeconds;
			if (time < length)
				return true;
			if (loop && length > 0)
			{
				time %= length;
				return true;
			}
			Stop();
			return false;
		}
	}

	public sealed class MovieTexture : Texture, IPlayable
	{
		[NonSerialized] bool playing;
		[NonSerialized] float position;

		public float duration => 2f;
		public bool isPlaying => playing;

		public void Play()
		{
			playing = true;
			UnityPlayer.Play(this);
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			position = 0;
		}

		bool IPlayable.Advance(float gSeconds)
		{
			if (destroyed || !playing)
				return false;
			position += gSeconds;
			if (position < duration)
				return true;
			Stop();
			return false;
		}
	}
}
