// Stand-in for Unity's UnityEngine.EventSystems (selection, event triggers), written from the project's calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		/// <summary>
		/// The system is ignored here, unlike Unity, which keeps it in the event data.
		/// </summary>
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public interface ISelectHandler
	{
		void OnSelect(BaseEventData eventData);
	}

	public interface IDeselectHandler
	{
		void OnDeselect(BaseEventData eventData);
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public enum EventTriggerType
	{
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4,
		Drag = 5,
		Drop = 6,
		Select = 9,
		Deselect = 10,
		BeginDrag = 13,
		EndDrag = 14
	}

	/// <summary>
	/// Keeps the entries that the inspector sets (event type and its persistent listeners) and calls those of an event
	/// when the host sends it, or when the EventSystem selects or deselects its object.
	/// </summary>
	public class EventTrigger : MonoBehaviour, ISelectHandler, IDeselectHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		/// <summary>
		/// Unity's EventTrigger has no public Send; there its entries run from pointer and
		/// selection events.
		/// </summary>
		public void Send(EventTriggerType gType)
		{
			foreach (Entry entry in triggers.ToArray())
				if (entry.eventID == gType)
					entry.callback.Invoke();
		}

		public void OnSelect(BaseEventData eventData)
		{
			Send(EventTriggerType.Select);
		}

		public void OnDeselect(BaseEventData eventData)
		{
			Send(EventTriggerType.Deselect);
		}
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		[NonSerialized] GameObject selected;
		[NonSerialized] bool selecting;

		public static EventSystem current => systems.Count > 0 ? systems[0] : null;
		public GameObject currentSelectedGameObject => selected;

		public void SetSelectedGameObject(GameObject selected)
		{
			if (selecting)
			{
				Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
				return;
			}
			if (ReferenceEquals(selected, this.selected))
				return;
			selecting = true;
			GameObject old = this.selected;
			this.selected = selected;
			var data = new BaseEventData(this);
			try
			{
				foreach (IDeselectHandler h in Handlers<IDeselectHandler>(old))
					h.OnDeselect(data);
				foreach (ISelectHandler h in Handlers<ISelectHandler>(selected))
					h.OnSelect(data);
			}
			finally
			{
				selecting = false;
			}
		}

		static List<T> Handlers<T>(GameObject gObject)
		{
			var handlers = new List<T>();
			if (gObject)
				foreach (Component c in gObject.components)
					if (c is T h && c is Behaviour b && b.isActiveAndEnabled)
						handlers.Add(h);
			return handlers;
		}

		void OnEnable()
		{
			systems.Add(this);
		}

		void OnDisable()
		{
			systems.Remove(this);
		}

		internal static void Clear()
		{
			systems.Clear();
		}
	}
}
