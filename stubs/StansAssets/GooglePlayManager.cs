// Stand-in for Stan's Assets Android Native's GooglePlayManager (Google Play Games leaderboards): plain, the leaderboards are the game server's; keeps the scores per leaderboard in memory, serves them ranked (1 = highest) and answers every request on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The leaderboard service of one signed-in player. The server side lives on the manager: each player's
/// best score per leaderboard (a lower score does not replace a higher one; equal scores rank by who
/// reached them first). Every score counts in each time span (a session is shorter than a day) and the
/// public collection is the only one. Requests are answered on a later frame through the static
/// actions; a load also updates the leaderboard GetLeaderBoard returns.
/// Host side: set <see cref="player"/> to sign a player in (null: signed out, every request fails),
/// <see cref="offline"/> to make requests fail, <see cref="PostScore"/> for other players' scores and
/// <see cref="Standings"/> to read a leaderboard at once.
/// </summary>
public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    /// <summary>Google Play's page limits for a load.</summary>
    const int MinResults = 1, MaxResults = 25;

    class Entry
    {
        public GooglePlayerTemplate player;
        public long score;
        public string tag;
        public int order;
    }

    class Pending
    {
        public int frame;
        public Action answer;
    }

    static readonly List<Pending> pending = new List<Pending>();
    static int nextOrder;

    static GooglePlayManager()
    {
        EngineHost.OnFrame(Deliver);
        EngineHost.OnReset(Clear);
    }

    /// <summary>Raised on a later frame with the result of SubmitScoreById.</summary>
    public static event Action<GP_LeaderboardResult> ActionScoreSubmited;

    /// <summary>Raised on a later frame with the result of LoadTopScores or LoadPlayerCenteredScores.</summary>
    public static event Action<GP_LeaderboardResult> ActionScoresListLoaded;

    readonly Dictionary<string, Dictionary<string, Entry>> server = new Dictionary<string, Dictionary<string, Entry>>();
    readonly Dictionary<string, GPLeaderBoard> leaderboards = new Dictionary<string, GPLeaderBoard>();
    readonly Dictionary<string, GooglePlayerTemplate> players = new Dictionary<string, GooglePlayerTemplate>();
    GooglePlayerTemplate signedIn;

    /// <summary>Host side: while true, every submit and load fails.</summary>
    public bool offline;

    /// <summary>The signed-in player; the host sets it (null: nobody is signed in and every request fails).</summary>
    public GooglePlayerTemplate player
    {
        get { return signedIn; }
        set
        {
            signedIn = value;
            if (value != null) players[value.playerId] = value;
        }
    }

    /// <summary>Sends the signed-in player's score; the server keeps it when it beats the player's best.</summary>
    public void SubmitScoreById(string leaderboardId, long score, string tag)
    {
        GooglePlayerTemplate who = signedIn;
        Ask(() =>
        {
            string failure = Failure(leaderboardId, who);
            if (failure == null)
            {
                Keep(leaderboardId, who, score, tag);
                if (!leaderboards.ContainsKey(leaderboardId)) leaderboards[leaderboardId] = new GPLeaderBoard(leaderboardId);
            }
            Raise(ActionScoreSubmited, new GP_LeaderboardResult(GetLeaderBoard(leaderboardId), failure == null, failure ?? "Score submitted."));
        });
    }

    /// <summary>Loads the best maxResults scores (1 to 25), from rank 1 down.</summary>
    public void LoadTopScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        GooglePlayerTemplate who = signedIn;
        Ask(() => Load(leaderboardId, span, collection, who, () =>
        {
            List<GPScore> ranked = Ranked(leaderboardId, span, collection);
            return ranked.Take(Clamp(maxResults)).ToList();
        }));
    }

    /// <summary>Loads maxResults scores (1 to 25) around the signed-in player's, the player's in the middle. When the
    /// player has no score, the top page, followed by the player's own unranked entry (rank and score -1).</summary>
    public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        GooglePlayerTemplate who = signedIn;
        Ask(() => Load(leaderboardId, span, collection, who, () =>
        {
            int count = Clamp(maxResults);
            List<GPScore> ranked = Ranked(leaderboardId, span, collection);
            int mine = ranked.FindIndex(s => s.PlayerId == who.playerId);
            if (mine < 0)
            {
                List<GPScore> top = ranked.Take(count).ToList();
                top.Add(new GPScore(-1, -1, span, collection, leaderboardId, who.playerId, "", who));
                return top;
            }
            int start = Math.Max(0, mine - count / 2);
            int end = Math.Min(ranked.Count, start + count);
            start = Math.Max(0, end - count);
            return ranked.Skip(start).Take(end - start).ToList();
        }));
    }

    /// <summary>The leaderboard as loaded so far (null until a load or a submit to it succeeded).</summary>
    public GPLeaderBoard GetLeaderBoard(string leaderboardId)
    {
        GPLeaderBoard board;
        return leaderboardId != null && leaderboards.TryGetValue(leaderboardId, out board) ? board : null;
    }

    /// <summary>Host side: another player's score reaches the server at once (kept when it beats that player's best).</summary>
    public void PostScore(string leaderboardId, string playerId, string playerName, long score)
    {
        if (string.IsNullOrEmpty(leaderboardId)) throw new ArgumentException("No leaderboard id.", "leaderboardId");
        if (playerId == null) throw new ArgumentNullException("playerId");
        GooglePlayerTemplate who;
        if (!players.TryGetValue(playerId, out who) || who.name != playerName)
            players[playerId] = who = new GooglePlayerTemplate(playerId, playerName);
        Keep(leaderboardId, who, score, "");
    }

    /// <summary>Host side: the whole leaderboard as the server ranks it now, rank 1 first.</summary>
    public List<GPScore> Standings(string leaderboardId)
    {
        return Ranked(leaderboardId, GPBoardTimeSpan.ALL_TIME, GPCollectionType.COLLECTION_PUBLIC);
    }

    internal static GooglePlayerTemplate FindPlayer(string playerId)
    {
        GooglePlayManager manager = FindObjectOfType<GooglePlayManager>();
        GooglePlayerTemplate found = null;
        if (manager != null && playerId != null) manager.players.TryGetValue(playerId, out found);
        return found;
    }

    void Ask(Action answer)
    {
        GooglePlayManager self = this;
        pending.Add(new Pending { frame = Time.frameCount, answer = () => { if (self != null) answer(); } });
    }

    string Failure(string leaderboardId, GooglePlayerTemplate who)
    {
        if (offline) return "Network error: Google Play services are offline.";
        if (who == null) return "Not signed in to Google Play.";
        if (string.IsNullOrEmpty(leaderboardId)) return "No leaderboard id.";
        return null;
    }

    void Load(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, GooglePlayerTemplate who, Func<List<GPScore>> page)
    {
        string failure = Failure(leaderboardId, who);
        if (failure == null)
        {
            GPLeaderBoard board = GetLeaderBoard(leaderboardId);
            if (board == null) leaderboards[leaderboardId] = board = new GPLeaderBoard(leaderboardId);
            foreach (GPScore score in page()) board.UpdateScore(score);
        }
        Raise(ActionScoresListLoaded, new GP_LeaderboardResult(GetLeaderBoard(leaderboardId), failure == null, failure ?? "Scores loaded."));
    }

    void Keep(string leaderboardId, GooglePlayerTemplate who, long score, string tag)
    {
        Dictionary<string, Entry> board;
        if (!server.TryGetValue(leaderboardId, out board)) server[leaderboardId] = board = new Dictionary<string, Entry>();
        Entry entry;
        if (board.TryGetValue(who.playerId, out entry) && entry.score >= score) return;
        board[who.playerId] = new Entry { player = who, score = score, tag = tag ?? "", order = nextOrder++ };
    }

    List<GPScore> Ranked(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection)
    {
        Dictionary<string, Entry> board;
        if (leaderboardId == null || !server.TryGetValue(leaderboardId, out board)) return new List<GPScore>();
        List<Entry> ordered = board.Values.OrderByDescending(e => e.score).ThenBy(e => e.order).ToList();
        var scores = new List<GPScore>();
        for (int i = 0; i < ordered.Count; i++)
            scores.Add(new GPScore(ordered[i].score, i + 1, span, collection, leaderboardId, ordered[i].player.playerId, ordered[i].tag, ordered[i].player));
        return scores;
    }

    static int Clamp(int maxResults) { return Math.Min(MaxResults, Math.Max(MinResults, maxResults)); }

    static void Raise(Action<GP_LeaderboardResult> action, GP_LeaderboardResult result)
    {
        if (action != null) action(result);
    }

    static void Deliver()
    {
        foreach (Pending p in pending.ToArray())
        {
            if (p.frame >= Time.frameCount || !pending.Contains(p)) continue;
            pending.Remove(p);
            p.answer();
        }
    }

    static void Clear()
    {
        pending.Clear();
        nextOrder = 0;
        ActionScoreSubmited = null;
        ActionScoresListLoaded = null;
    }
}

/// <summary>A Google Play player: id and display name.</summary>
public class GooglePlayerTemplate
{
    public GooglePlayerTemplate(string playerId, string name)
    {
        this.playerId = playerId;
        this.name = name;
    }

    public string playerId { get; private set; }
    public string name { get; private set; }
}
