/*
 * Declares the shared contracts of the Play Games layer across several namespaces: internal token
 * and client-factory interfaces, callback delegates, option enums, listener interfaces and a
 * result-callback pair. None of these types holds state or logic; callers and implementations
 * exchange them. GPGSIds holds identifier strings for achievements and leaderboards, and
 * Movement.touchComplete reports progress with a literal equal to
 * achievement_out_of_the_box_turtle.
 */
using System.Collections.Generic;
using Com.Google.Android.Gms.Common.Api;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Nearby;

namespace GooglePlayGames {
	internal interface IClientImpl {
		/// <summary>
		/// The reset flag is passed through to decide how the returned TokenClient is created.
		/// </summary>
		TokenClient CreateTokenClient (bool reset);

		Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration ();
	}

	internal interface TokenClient {
		string GetEmail ();
		string GetAccessToken ();

		/// <summary>
		/// The token comes back through idTokenCallback, not as a return value, so callers must
		/// continue their work inside that callback.
		/// </summary>
		void GetIdToken (string serverClientId, System.Action<string> idTokenCallback);

		void SetRationale (string rationale);
	}

	internal delegate void ReportProgress (string id, double progress,
		System.Action<bool> callback);
}

namespace GooglePlayGames.BasicApi {
	public delegate void InvitationReceivedDelegate (GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
		bool shouldAutoAccept);

	/// <summary>
	/// DataSource takes the implicit values 0 and 1, so ReadCacheOrNetwork is its default value.
	/// </summary>
	public enum DataSource {
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}

	/// <summary>
	/// These enum values start at 1, so default(LeaderboardStart), which is 0, names no member; the
	/// same holds for LeaderboardCollection, LeaderboardTimeSpan and EventVisibility.
	/// </summary>
	public enum LeaderboardStart {
		TopScores = 1,
		PlayerCentered = 2
	}

	public enum LeaderboardCollection {
		Public = 1,
		Social = 2
	}

	public enum LeaderboardTimeSpan {
		Daily = 1,
		Weekly = 2,
		AllTime = 3
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer {
	public delegate void MatchDelegate (TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		Status getStatus ();
	}

	/// <summary>
	/// The constraint makes onResult receive a value that exposes getStatus.
	/// </summary>
	public interface ResultCallback<R> where R:Result {
		void onResult (R arg_Result_1);
	}
}

namespace GooglePlayGames.BasicApi.Nearby {
	public interface IDiscoveryListener {
		void OnEndpointFound (EndpointDetails discoveredEndpoint);
		void OnEndpointLost (string lostEndpointId);
	}

	public interface IMessageListener {
		void OnMessageReceived (string remoteEndpointId, byte[] data, bool isReliableMessage);
		void OnRemoteEndpointDisconnected (string remoteEndpointId);
	}
}

namespace GooglePlayGames.BasicApi.Events {
	public enum EventVisibility {
		Hidden = 1,
		Revealed = 2
	}

	public interface IEventsClient {
		void FetchAllEvents (DataSource source, System.Action<ResponseStatus, List<IEvent>> callback);
		void FetchEvent (DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback);
		/// <summary>
		/// The uint parameter cannot carry a negative step count.
		/// </summary>
		void IncrementEvent (string eventId, uint stepsToIncrement);
	}
}

/// <summary>
/// Because these are const strings, callers compile their values in, so changing one requires
/// rebuilding every caller.
/// </summary>
public static class GPGSIds {
	public const string achievement_art_of_war = "ACHIEVEMENT_ART_OF_WAR_ID";
	public const string achievement_crazy_eights = "ACHIEVEMENT_CRAZY_EIGHTS_ID";
	public const string achievement_professional_juggler = "ACHIEVEMENT_PROFESSIONAL_JUGGLER_ID";
	public const string achievement_out_of_the_box_turtle = "ACHIEVEMENT_OUT_OF_THE_BOX_TURTLE_ID";
	public const string achievement_sweet_tooth = "ACHIEVEMENT_SWEET_TOOTH_ID";
	public const string achievement_sky_stalker = "ACHIEVEMENT_SKY_STALKER_ID";
	public const string leaderboard_total_combos = "LEADERBOARD_TOTAL_COMBOS_ID";
	public const string achievement_turn_it_up = "ACHIEVEMENT_TURN_IT_UP_ID";
	public const string achievement_triple_threat = "ACHIEVEMENT_TRIPLE_THREAT_ID";
	public const string leaderboard_total_score = "LEADERBOARD_TOTAL_SCORE_ID";
	public const string achievement_high_five = "ACHIEVEMENT_HIGH_FIVE_ID";
	public const string achievement_ruler_of_the_skies = "ACHIEVEMENT_RULER_OF_THE_SKIES_ID";
}
