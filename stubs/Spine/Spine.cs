// Stand-in for the Spine runtime (Spine, Spine.Unity), written from the project's calls; it is not the library.
// No skeleton files are read: a host or test may fill SkeletonData (Animations, Skins) and Skeleton.Bones. An animation
// missing from the data lasts DEFAULT_DURATION; every animation carries one event at its end, fired just before Complete.
// A bone missing from the skeleton is made when it is looked up by name, as the skeleton file would hold it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public delegate void TrackEntryDelegate(TrackEntry trackEntry);
	public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

	public class ExposedList<T>
	{
		public T[] Items = new T[4];
		public int Count;

		public void Add(T item)
		{
			if (Count == Items.Length)
			{
				Array.Resize(ref Items, Count * 2);
			}
			Items[Count++] = item;
		}

		internal T Find(Predicate<T> gMatch)
		{
			int index = Array.FindIndex(Items, 0, Count, gMatch);
			return index < 0 ? default(T) : Items[index];
		}
	}

	public class Event
	{
	}

	public class Animation
	{
		public const float DEFAULT_DURATION = 1f;

		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		public string Name { get; private set; }
		public float Duration { get; set; }
	}

	public class Bone
	{
		public Bone(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public float WorldX { get; set; }
		public float WorldY { get; set; }
	}

	public class Attachment
	{
	}

	public struct AttachmentKeyTuple
	{
		public readonly int slotIndex;
		public readonly string name;

		public AttachmentKeyTuple(int slotIndex, string name)
		{
			this.slotIndex = slotIndex;
			this.name = name;
		}
	}

	public class Skin
	{
		public Skin(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public Dictionary<AttachmentKeyTuple, Attachment> Attachments { get; } = new Dictionary<AttachmentKeyTuple, Attachment>();

		public void AddAttachment(int slotIndex, string name, Attachment attachment)
		{
			Attachments[new AttachmentKeyTuple(slotIndex, name)] = attachment;
		}
	}

	public class SkeletonData
	{
		public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
		public ExposedList<Skin> Skins { get; } = new ExposedList<Skin>();

		public Skin FindSkin(string skinName)
		{
			return Skins.Find((s) => s.Name == skinName);
		}
	}

	public class Skeleton
	{
		public Skeleton(SkeletonData data)
		{
			Data = data;
			Bones.Add(new Bone("root"));
		}

		public SkeletonData Data { get; private set; }
		public ExposedList<Bone> Bones { get; } = new ExposedList<Bone>();
		public Bone RootBone { get { return Bones.Count == 0 ? null : Bones.Items[0]; } }
		public Skin Skin { get; private set; }

		/// <summary>
		/// Unlike Spine, whose FindBone returns null for a name the skeleton lacks, this stub adds
		/// a new bone of that name at world position zero and returns it.
		/// </summary>
		public Bone FindBone(string boneName)
		{
			Bone bone = Bones.Find((b) => b.Name == boneName);
			if (bone == null)
			{
				bone = new Bone(boneName);
				Bones.Add(bone);
			}
			return bone;
		}

		public void SetSkin(Skin newSkin)
		{
			Skin = newSkin;
		}

		public void SetSkin(string skinName)
		{
			Skin skin = Data.FindSkin(skinName);
			if (skin == null)
			{
				throw new ArgumentException("Skin not found: " + skinName, "skinName");
			}
			Skin = skin;
		}

		/// <summary>
		/// This is empty here, while Spine's SetToSetupPose resets every bone and slot to the setup
		/// pose.
		/// </summary>
		public void SetToSetupPose()
		{
		}
	}

	public class TrackEntry
	{
		public bool loop;
		public float animationEnd, animationLast;
		internal float trackTime;
		internal bool completed;

		public Animation Animation { get; internal set; }
		public int TrackIndex { get; internal set; }
	}

	public class AnimationState
	{
		readonly SkeletonData data;
		readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();

		public AnimationState(SkeletonData data)
		{
			this.data = data;
		}

		public event TrackEntryDelegate Complete;
		public event TrackEntryEventDelegate Event;

		/// <summary>
		/// Spine throws ArgumentException for an animation name the skeleton data lacks. This stub
		/// plays a new animation of that name with the default length instead.
		/// </summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = data.Animations.Find((a) => a.Name == animationName) ?? new Animation(animationName, Animation.DEFAULT_DURATION);
			TrackEntry entry = new TrackEntry { Animation = animation, TrackIndex = trackIndex, loop = loop, animationEnd = animation.Duration };
			tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			tracks.TryGetValue(trackIndex, out entry);
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			tracks.Remove(trackIndex);
		}

		public void ClearTracks()
		{
			tracks.Clear();
		}

		/// <summary>
		/// This poses nothing and returns true. Spine applies each track's timelines to the
		/// skeleton, reports whether any track was applied, and fires Event and Complete from
		/// Apply, which this stub does from Update.
		/// </summary>
		public bool Apply(Skeleton skeleton)
		{
			return true;
		}

		internal void Update(float gDelta)
		{
			foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
			{
				float end = entry.animationEnd, before = entry.trackTime;
				entry.trackTime += gDelta;
				entry.animationLast = entry.loop && end > 0 ? entry.trackTime % end : Math.Min(entry.trackTime, end);
				bool complete = entry.loop ? end <= 0 || Math.Floor(entry.trackTime / end) > Math.Floor(before / end) : !entry.completed && entry.trackTime >= end;
				if (!complete || GetCurrent(entry.TrackIndex) != entry)
				{
					continue;
				}
				entry.completed = true;
				if (Event != null)
				{
					Event(entry, new Spine.Event());
				}
				if (Complete != null && GetCurrent(entry.TrackIndex) == entry)
				{
					Complete(entry);
				}
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		Skeleton skeletonInstance;

		/// <summary>
		/// The skeleton is built on first use from empty skeleton data. Spine.Unity builds it from
		/// the assigned skeleton data asset when the renderer initializes.
		/// </summary>
		public Skeleton skeleton { get { return skeletonInstance ?? (skeletonInstance = new Skeleton(new SkeletonData())); } }
		public Skeleton Skeleton { get { return skeleton; } }
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public float timeScale = 1;
		AnimationState stateInstance;

		public AnimationState state { get { return stateInstance ?? (stateInstance = new AnimationState(skeleton.Data)); } }

		void Update()
		{
			if (stateInstance != null)
			{
				stateInstance.Update(Time.deltaTime * timeScale);
			}
		}
	}
}
