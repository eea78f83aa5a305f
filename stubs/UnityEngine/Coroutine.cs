// Stand-in for Unity's coroutines, yield instructions and async operations, written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string method;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		int frame;
		double until;
		internal bool done;

		internal Coroutine(MonoBehaviour gOwner, IEnumerator gRoutine, string gMethod)
		{
			owner = gOwner;
			routine = gRoutine;
			method = gMethod;
			stack.Push(gRoutine);
		}

		internal bool Ready(bool gEndOfFrame)
		{
			if (done)
				return false;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
				return !(done = true);
			if (wait is WaitForEndOfFrame || gEndOfFrame)
				return wait is WaitForEndOfFrame && gEndOfFrame;
			if (frame >= UnityPlayer.frameCount)
				return false;
			if (wait is WaitForSeconds)
				return UnityPlayer.time + UnityPlayer.EPSILON >= until;
			if (wait is Coroutine c)
				return c.done;
			return !(wait is AsyncOperation op) || op.isDone;
		}

		internal void Step()
		{
			while (!done)
			{
				if (stack.Count == 0)
				{
					done = true;
					foreach (Coroutine waiting in UnityPlayer.coroutines.ToArray())
						if (!waiting.done && waiting.wait == this && !waiting.owner.destroyed)
							waiting.Step();
					return;
				}
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					done = true;
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				wait = top.Current;
				frame = UnityPlayer.frameCount;
				if (wait is WaitForSeconds w)
					until = UnityPlayer.time + w.seconds;
				return;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float seconds;
		double until = -1;

		public WaitForSecondsRealtime(float time)
		{
			seconds = time;
		}

		public override bool keepWaiting
		{
			get
			{
				if (until < 0)
					until = UnityPlayer.unscaledTime + seconds;
				if (UnityPlayer.unscaledTime + UnityPlayer.EPSILON < until)
					return true;
				until = -1;
				return false;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting => !predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting => predicate();
	}

	public class AsyncOperation
	{
		int framesLeft;
		readonly Action onDone;

		/// <summary>
		/// The operation finishes after gFrames calls to Tick, and each request type here passes
		/// one, rather than when real loading ends. Unity's AsyncOperation also has progress,
		/// priority, allowSceneActivation and a completed event, which this stub lacks.
		/// </summary>
		internal AsyncOperation(int gFrames, Action gOnDone)
		{
			framesLeft = gFrames;
			onDone = gOnDone;
			UnityPlayer.operations.Add(this);
		}

		public bool isDone { get; private set; }

		internal void Tick()
		{
			if (--framesLeft > 0)
				return;
			isDone = true;
			try
			{
				onDone?.Invoke();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal ResourceRequest(Object gAsset) : base(1, null)
		{
			asset = gAsset;
		}

		public Object asset { get; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest(Object gAsset) : base(1, null)
		{
			asset = gAsset;
		}

		public Object asset { get; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest(AssetBundle gBundle) : base(1, null)
		{
			assetBundle = gBundle;
		}

		public AssetBundle assetBundle { get; }
	}
}
