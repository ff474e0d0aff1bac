/*
 * Submits solve times to an online leaderboard and shows per-size lists in an immediate-mode GUI.
 * ShowRecords draws size buttons. When the chosen size has no cached list, it calls GetScores,
 * which stores the size in lastSize and sends a list request. ListComplete then caches the reply
 * in records under that size. getingNow stays set while a request is pending, which hides the size
 * buttons and blocks further requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Records : MonoBehaviour {

    public string id = "0";
    public string userName = string.Empty;

    private bool getingNow;

    void Awake()
    {
        id = SystemInfo.deviceUniqueIdentifier;
        userName = PlayerPrefs.GetString("uname");
        Playtomic.Initialize("publicKey", "privateKey", "statisticURL");
    }

	void Start () {
        style = new GUIStyle();
	}

    public void SubmitScore(float time, int size)
    {
        // Times are sent as hundredths in a long. For example, 12.345 seconds becomes 1234 and is
        // shown as 12.34.
        var score = new PlayerScore()
        {
            playername = userName,
            points = (long)(time * 100),
            table = "RubikScores",
            playerid = id,
            source = "unity3d.ru",
            allowduplicates = true,
            fields = new Hashtable()
            {
                {"size", size}
            }
        };

        Playtomic.Leaderboards.Save(score, SubmitComplete);
    }

    void GetScores(int size)
    {
        getingNow = true;
        var args = new Hashtable()
        {
            {"lowest", true},
            {"table", "RubikScores"},
            {"page", 1},
            {"perpage", 20},
            {"filters", new Hashtable()
                {
                    { "size", size }
                }
            },
            {"allowduplicates", true}
        };
        // The reply carries no size, so ListComplete files it under this value. Allowing only one
        // request at a time keeps the two matched.
        lastSize = size;
        Playtomic.Leaderboards.List(args, ListComplete);
    }

    private int lastSize = -1;

    private void ListComplete(List<PlayerScore> scores, int numscores, PResponse response) {
        if (response.success) {

            // The old entry is removed first because Dictionary.Add throws on a duplicate key.
            if (records.ContainsKey(lastSize)) {
                records.Remove(lastSize);
            }

            if (scores.Count > 0) {
                records.Add(lastSize, scores.ToArray());
            } else {
                // An empty reply is cached as one placeholder row. ShowRecords then treats the
                // size as loaded and does not request it again every call.
                var score = new PlayerScore() {
                  playername = "No records",
                  points = 0
                };
                records.Add(lastSize, new PlayerScore[] { score });
            }
            
            Debug.Log(scores.Count + " scores returned out of " + numscores);
        } else {
            // On failure nothing is cached, so the next ShowRecords call requests the same size
            // again.
            Debug.LogError("Record fail: " + response.errorcode);
        }

        getingNow = false;
    }

    void SubmitComplete(PResponse response) {
        if (response.success) {
            Debug.Log("Score saved!");
        } else {
            Debug.LogError("Playtomic error: " + response.errorcode);
        }
    }

    Dictionary<int, PlayerScore[]> records = new Dictionary<int, PlayerScore[]>();
    int size = 3;
    Vector2 scroll = Vector2.zero;
    GUIStyle style;

    public void ShowRecords()
    {
        GUILayout.BeginArea(Creator.ToScreenRect(0.05f, 0.05f, 0.95f, 0.9f));
        GUILayout.Box("Records");
        style.alignment = TextAnchor.LowerCenter;

        if (!getingNow) {
            GUILayout.BeginHorizontal();
            // Two rows of buttons cover sizes 2–13 and 14–26. The selected size is drawn as a
            // plain box instead of a button.
            for (int i = 2; i < 14; i++) {
                if (i == size) {
                    GUILayout.Box(string.Empty + i);
                } else if (GUILayout.Button(string.Empty + i)) {
                    size = i;
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            for (int i = 14; i < 27; i++) {
                if (i == size) {
                    GUILayout.Box(string.Empty + i);
                } else if (GUILayout.Button(string.Empty + i)) {
                    size = i;
                }
            }
            GUILayout.EndHorizontal();
        }
        else {
            style.alignment = TextAnchor.LowerCenter;
            GUILayout.Label("Loading...", style);
        }

        scroll = GUILayout.BeginScrollView(scroll);
        if (records.ContainsKey(size))
        {
            foreach (var r in records[size])
            {
                // Rows posted from this device are drawn green, matched on the device id read in
                // Awake.
                if (r.playerid == id) {
                    style.normal.textColor = Color.green;
                } else {
                    style.normal.textColor = Color.white;
                }               

                GUILayout.BeginHorizontal();
                style.alignment = TextAnchor.LowerLeft;
                GUILayout.Label(r.playername, style);
                style.alignment = TextAnchor.LowerRight;
                GUILayout.Label((r.points / 100.0f).ToString("F2"), style);
                GUILayout.EndHorizontal();
            }
        }
        else {
            if (!getingNow) {
                GetScores(size);
            }
        }
        GUILayout.EndScrollView();
        if (GUILayout.Button("Back"))
        {
            // Clearing the cache makes ShowRecords request lists again the next time it runs.
            Creator.state = Creator.GameState.Creating;
            records.Clear();
        }
        GUILayout.EndArea();
    }
}
