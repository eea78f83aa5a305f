/*
 * Adds string-typed event listening to a MonoBehaviour. Typed listeners are wrapped in untyped
 * delegates and combined per event type. A lookup from each original delegate to its wrapper lets
 * RemoveListener subtract the right one. DispatchEvent sets the event's target and invokes this
 * object's listeners. For a bubbling event it instead invokes those of every EventDispatcher on
 * this object and its transform ancestors, nearest first, until one stops propagation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RaltaVan.Events
{
	[Serializable]
	public class EventDispatcher : MonoBehaviour
	{
		public delegate void EventDelegate(Event e);

		public delegate void EventDelegate<T>(T e) where T : Event;
		private Dictionary<string, EventDelegate> delegates = new Dictionary<string, EventDelegate>();
		/// <summary>
		/// Keyed by the caller's delegate, so RemoveListener can find the wrapper that was combined
		/// into delegates.
		/// </summary>
		private Dictionary<Delegate, EventDelegate> delegateLookup = new Dictionary<Delegate, EventDelegate>();


		public void AddEventListener<T>(string type, EventDelegate<T> del) where T : Event
		{
			if (delegates == null)
			{
				delegates = new Dictionary<string, EventDelegate>();
			}
			if (delegateLookup == null)
			{
				delegateLookup = new Dictionary<Delegate, EventDelegate>();
			}

			// Checked by delegate alone, so adding a delegate already registered under another
			// type does nothing.
			if (delegateLookup.ContainsKey(del))
			{
				return;
			} // You should not add the same event listener twice

			EventDelegate newDelegate = (e) =>
			{
				del((T)e);
			};

			delegateLookup[del] = newDelegate;

			EventDelegate tempDel;
			if (delegates.TryGetValue(type, out tempDel))
			{
				delegates[type] = tempDel += newDelegate;
			}
			else
			{
				delegates[type] = newDelegate;
			}
		}

		public void RemoveListener<T>(string type, EventDelegate<T> del) where T : Event
		{
			if (delegates == null)
			{
				delegates = new Dictionary<string, EventDelegate>();
			}
			if (delegateLookup == null)
			{
				delegateLookup = new Dictionary<Delegate, EventDelegate>();
			}

			EventDelegate eventDelegate;
			if (delegateLookup.TryGetValue(del, out eventDelegate))
			{
				EventDelegate tempDel;
				if (delegates.TryGetValue(type, out tempDel))
				{
					tempDel -= eventDelegate;
					// Subtracting the last wrapper leaves null; the key is then removed so
					// HasEventListener reports false.
					if (tempDel == null)
					{
						delegates.Remove(type);
					}
					else
					{
						delegates[type] = tempDel;
					}
				}

				delegateLookup.Remove(del);
			}
		}

		/// <summary>
		/// Spare chain lists shared by all dispatchers; a bubble takes the last one and returns it
		/// cleared, so a dispatch made inside a listener gets a different list.
		/// </summary>
		private static List<List<EventDispatcher>> sBubbleChain = new List<List<EventDispatcher>>();

		public void DispatchEvent(Event e)
		{
			bool bubbles = e.bubbles;
			if (!bubbles && !delegates.ContainsKey(e.type))
			{
				return;
			} // no need to dispatch

			EventDispatcher previousTarget = e.target;
			e.target = this;
			if (bubbles)
			{
				BubbleEvent(e);
			}
			else
			{
				InvokeEvent(e);
			}
			// If the event already had a target, it is put back after dispatch; otherwise this
			// dispatcher remains the target.
			if (previousTarget)
			{
				e.target = previousTarget;
			}
		}

		public void dispatchEventWith(string type, bool bubbles = false, object data = null)
		{
			if (bubbles || HasEventListener(type))
			{
				Event e = new Event(type, bubbles, data);
				DispatchEvent(e);
			}
		}

		private bool InvokeEvent(Event e)
		{
			EventDelegate tempDelegate;
			if (delegates.TryGetValue(e.type, out tempDelegate))
			{
				tempDelegate(e);
				if (e.StopsImmediatePropagation)
				{
					return true;
				}
				return e.StopsPropagation;
			}

			return false;
		}

		private void BubbleEvent(Event e)
		{
			List<EventDispatcher> chain;
			EventDispatcher thisali = this;
			int count = 1;
			if (sBubbleChain.Count > 0)
			{
				chain = sBubbleChain[sBubbleChain.Count - 1];
				sBubbleChain.RemoveAt(sBubbleChain.Count - 1);
				chain.Insert(0, thisali);
			}
			else
			{
				chain = new List<EventDispatcher>();
				chain.Add(thisali);
			}

			GameObject thisal = thisali.gameObject;
			while (thisal.transform.parent != null)
			{
				thisal = thisal.transform.parent.gameObject;
				EventDispatcher thisalisub = thisal.GetComponent<EventDispatcher>();
				if (thisalisub)
				{
					chain.Add(thisalisub);
				}
				count = chain.Count;
			}

			for (int i = 0; i < count; i++)
			{
				// InvokeEvent returns true after a dispatcher's listeners have called either stop
				// method, ending the walk there.
				bool stop = chain[i].InvokeEvent(e);
				if (stop)
				{
					break;
				}
			}

			chain.Clear();
			sBubbleChain.Add(chain);
		}

		public bool HasEventListener(string type)
		{
			return delegates.ContainsKey(type);
		}

		public virtual void Dispose()
		{
		}
	}
}
