// Stand-in for Stan's Assets Android Native's leaderboard types (GPLeaderBoard, GPScore, GP_LeaderboardResult, GPBoardTimeSpan, GPCollectionType): plain data, filled by GooglePlayManager.
using System.Collections.Generic;
using System.Linq;

public enum GPBoardTimeSpan { ALL_TIME, WEEK, TODAY }

public enum GPCollectionType { COLLECTION_PUBLIC }

/// <summary>One score row: rank 1 is the highest; rank and score -1 mark a player without a score.</summary>
public class GPScore
{
    readonly GooglePlayerTemplate player;

    public GPScore(long score, int rank, GPBoardTimeSpan timeSpan, GPCollectionType collection, string leaderboardId, string playerId, string tag)
        : this(score, rank, timeSpan, collection, leaderboardId, playerId, tag, null) { }

    internal GPScore(long score, int rank, GPBoardTimeSpan timeSpan, GPCollectionType collection, string leaderboardId, string playerId, string tag, GooglePlayerTemplate player)
    {
        LongScore = score;
        Rank = rank;
        TimeSpan = timeSpan;
        Collection = collection;
        LeaderboardId = leaderboardId;
        PlayerId = playerId;
        Tag = tag;
        this.player = player;
    }

    public long LongScore { get; private set; }
    public int Rank { get; private set; }
    public GPBoardTimeSpan TimeSpan { get; private set; }
    public GPCollectionType Collection { get; private set; }
    public string LeaderboardId { get; private set; }
    public string PlayerId { get; private set; }
    public string Tag { get; private set; }

    /// <summary>The player of the row: for rows the manager made, the player that scored; otherwise the one
    /// the live GooglePlayManager knows by PlayerId (null when it knows none).</summary>
    public GooglePlayerTemplate Player { get { return player ?? GooglePlayManager.FindPlayer(PlayerId); } }

    public override string ToString() { return Rank + ". " + PlayerId + " " + LongScore; }
}

/// <summary>A leaderboard as loaded: the scores of each load, kept by rank per time span and collection (a later
/// load replaces the rows of the ranks it returns and keeps the others).</summary>
public class GPLeaderBoard
{
    readonly Dictionary<string, SortedDictionary<int, GPScore>> scores = new Dictionary<string, SortedDictionary<int, GPScore>>();

    public GPLeaderBoard(string id) { Id = id; }

    public string Id { get; private set; }

    /// <summary>A new list of the scores loaded so far for the span and collection, by rank (-1 first).</summary>
    public List<GPScore> GetScoresList(GPBoardTimeSpan timeSpan, GPCollectionType collection)
    {
        SortedDictionary<int, GPScore> rows;
        return scores.TryGetValue(Key(timeSpan, collection), out rows) ? rows.Values.ToList() : new List<GPScore>();
    }

    internal void UpdateScore(GPScore score)
    {
        string key = Key(score.TimeSpan, score.Collection);
        SortedDictionary<int, GPScore> rows;
        if (!scores.TryGetValue(key, out rows)) scores[key] = rows = new SortedDictionary<int, GPScore>();
        rows[score.Rank] = score;
    }

    static string Key(GPBoardTimeSpan timeSpan, GPCollectionType collection) { return timeSpan + "/" + collection; }
}

/// <summary>The answer to a submit or a load.</summary>
public class GP_LeaderboardResult
{
    public GP_LeaderboardResult(GPLeaderBoard leaderboard, bool succeeded, string message)
    {
        Leaderboard = leaderboard;
        IsSucceeded = succeeded;
        Message = message;
    }

    public bool IsSucceeded { get; private set; }
    public GPLeaderBoard Leaderboard { get; private set; }
    /// <summary>What happened, e.g. why the request failed.</summary>
    public string Message { get; private set; }
}
