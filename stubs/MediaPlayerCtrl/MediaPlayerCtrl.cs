// Stand-in for MediaPlayerCtrl (Easy Movie Texture), written from the project's calls; it is not the library.
// No file is decoded and nothing is drawn: a loaded movie is ready one frame later and lasts MovieLength seconds (host-facing).
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE { NOT_READY, READY, PLAYING, PAUSED, STOPPED, END }

	public delegate void VideoReady();
	public delegate void VideoEnd();

	public static float MovieLength = 2f;

	public GameObject[] m_TargetMaterial;
	public Shader m_shaderYUV;
	public VideoReady OnReady;
	public VideoEnd OnEnd;

	MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
	bool loading;
	float position;

	public void Load(string strFileName)
	{
		state = MEDIAPLAYER_STATE.NOT_READY;
		loading = true;
		position = 0;
	}

	public void Play()
	{
		state = MEDIAPLAYER_STATE.PLAYING;
	}

	public void Pause()
	{
		if (state == MEDIAPLAYER_STATE.PLAYING)
		{
			state = MEDIAPLAYER_STATE.PAUSED;
		}
	}

	public void Stop()
	{
		state = MEDIAPLAYER_STATE.STOPPED;
		position = 0;
	}

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return state;
	}

	// milliseconds
	public int GetDuration()
	{
		return (int)(MovieLength * 1000);
	}

	void Update()
	{
		if (loading)
		{
			loading = false;
			if (state == MEDIAPLAYER_STATE.NOT_READY)
			{
				state = MEDIAPLAYER_STATE.READY;
			}
			if (OnReady != null)
			{
				OnReady();
			}
		}
		else if (state == MEDIAPLAYER_STATE.PLAYING)
		{
			position += Time.deltaTime;
			if (position >= MovieLength)
			{
				state = MEDIAPLAYER_STATE.END;
				if (OnEnd != null)
				{
					OnEnd();
				}
			}
		}
	}
}
