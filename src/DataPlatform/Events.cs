/*
 * Static hooks report achievement unlocks, game progress, chapters solved, hints used and talk
 * counts for a user and player session. Each carries Conditional("UNITY_XBOXONE"), so the compiler
 * drops every call, including evaluation of its arguments, unless that symbol is defined.
 */
using UnityEngine;
using System;
using System.Diagnostics;

namespace DataPlatform
{
	public class Events
	{
		public Events()
		{
		}

		/// <summary>
		/// PlayerSessionId is passed by ref, so callers must supply an assignable Guid variable.
		/// </summary>
		[Conditional ("UNITY_XBOXONE")]
		public static void SendUnlockAchievement(string UserId, ref Guid PlayerSessionId, float CompletionPercent, string AchievementID)
		{
		}

		[Conditional ("UNITY_XBOXONE")]
		public static void SendGameProgress(string UserId, ref Guid PlayerSessionId, float CompletionPercent)
		{
		}

		[Conditional ("UNITY_XBOXONE")]
		public static void SendChaptersSolved(string UserId, ref Guid PlayerSessionId, int ChaptersSolved)
		{
		}

		[Conditional ("UNITY_XBOXONE")]
		public static void SendHintsUsed(string UserId, ref Guid PlayerSessionId, int HintsUsed)
		{
		}

		[Conditional ("UNITY_XBOXONE")]
		public static void SendTimesTalked(string UserId, ref Guid PlayerSessionId, int TimesTalked)
		{
		}
	}
}
