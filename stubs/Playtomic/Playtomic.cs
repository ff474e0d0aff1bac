// Stand-in for the Playtomic leaderboard service (not here): the scores saved while the program runs are
// kept in memory and listed from there. Callbacks run at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerScore {
    public string playername;
    public long points;
    public string table;
    public string playerid;
    public string source;
    public bool allowduplicates;
    public Hashtable fields = new Hashtable();
}

public class PResponse {
    public bool success;
    public int errorcode;
}

public class Playtomic {
    public static void Initialize(string publicKey, string privateKey, string apiUrl) { }

    public static class Leaderboards {
        static List<PlayerScore> scores = new List<PlayerScore>();

        public static void Save(PlayerScore score, Action<PResponse> callback) {
            scores.Add(score);
            callback(new PResponse { success = true });
        }

        /// <summary>
        /// The table's scores whose fields match every filter, lowest first when "lowest" is true,
        /// one page of "perpage"; the int is the count of all that match.
        /// </summary>
        public static void List(Hashtable options, Action<List<PlayerScore>, int, PResponse> callback) {
            var filters = options["filters"] as Hashtable ?? new Hashtable();
            var matching = scores.Where(s => s.table == (string)options["table"]
                && filters.Keys.Cast<object>().All(k => Equals(s.fields[k], filters[k]))).ToList();
            var ordered = true.Equals(options["lowest"]) ? matching.OrderBy(s => s.points) : matching.OrderByDescending(s => s.points);
            int perpage = (int)(options["perpage"] ?? 20), page = (int)(options["page"] ?? 1);
            callback(ordered.Skip((page - 1) * perpage).Take(perpage).ToList(), matching.Count, new PResponse { success = true });
        }
    }
}
