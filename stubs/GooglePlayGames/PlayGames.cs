// Stand-in for the Play Games plug-in, a sign-in and achievements service that is not rebuilt: no
// player is signed in, so a report is logged and fails. The other types are empty declarations of
// the plug-in's types that src/GooglePlayGames/PlayGamesTypes.cs names.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform ();

		public void IncrementAchievement (string achievementID, int steps, Action<bool> callback)
		{
			Debug.Log ("PlayGamesPlatform.IncrementAchievement " + achievementID + " " + steps);
			callback (false);
		}
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}

	public class TurnBasedMatch
	{
	}
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public class EndpointDetails
	{
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
