/*
 * Drives the whole scene through Play: Begin seeds a new PlayerPrefs file and runs one frame,
 * Click adds a frame, and UntilGaming runs up to 3000 frames until Creator.state is Gaming.
 * Assertions read GUI.lines from the latest OnGUI pass, what the commands print, PlayerPrefs,
 * Creator's statics and transforms.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Each job of the game, played from the player's scene.</summary>
public class JobTests {
    [Fact]
    public void Name_AFirstStartAsksForTheNameAndSaveKeepsIt() {
        // No "uname" key is seeded here, unlike every other test.
        Begin();
        Assert.True(Shows("Box: Name"));
        Run("type Bob");
        Click("Save");
        Run("frames 1");
        Assert.Equal("Bob", PlayerPrefs.GetString("uname"));
        Assert.True(Shows("Button: Start"));
    }

    [Fact]
    public void MenuSettings_SlidersSetSizeSensitivityAndSkyAndSizeAndSensitivitySurviveMenu() {
        Begin("uname", "Alice");
        // The asserts tie slider 1 to cube size, slider 2 to camera sensitivity and slider 3 to
        // the skybox.
        Run("slide 1 2", "slide 2 3", "slide 3 1", "frames 2");
        Assert.True(Shows("Box: Cube Size: 2x2x2"));
        Assert.True(Shows("Box: Camera Sensitivity: 3x"));
        Assert.Equal("Hi-Tech", RenderSettings.skybox.name);
        Run("slide 3 2", "frames 2");
        Assert.Equal("Clear Sky", RenderSettings.skybox.name);
        Click("Start");
        UntilGaming();
        // Going to a game and back checks that size and sensitivity outlive leaving the game.
        Click("Menu");
        Run("frames 1");
        Assert.True(Shows("Box: Cube Size: 2x2x2"));
        Assert.True(Shows("Box: Camera Sensitivity: 3x"));
    }

    [Fact]
    public void NewGame_StartShowsAnAdWaitsForTheSoundsShufflesAndRunsTheTimer() {
        Begin("uname", "Alice");
        // Click returns the printed output, so the ad call is seen in the console text.
        Assert.Contains("Appodeal.show(3)", Click("Start"));
        Run("frames 1");
        Assert.True(Shows("Box: Wait..."));
        Assert.Equal(36, ((Controll)Object.FindObjectOfType(typeof(Controll))).RandomInter);
        UntilGaming();
        Run("frames 60");
        Assert.Equal(26, Pieces().Length);
        Assert.False(CubeRubik.TestWin());
        Assert.True(Shows("Button: Menu") && Shows("Button: Save"));
        // 60 frames at 1/60 s each add one second, and the range allows for frames run around
        // UntilGaming.
        Assert.InRange(Creator.time, 0.9f, 2f);
    }

    /// <summary>
    /// Each row drags from one point on a face to another (a coordinate of -0.5 or 2.5 marks the
    /// face) after orbiting by dx, dy, so back and bottom faces can be aimed at.
    /// </summary>
    [Theory]
    [InlineData(0, 0, -0.5f, 0, 1, -0.5f, 0, 0)]
    [InlineData(-0.5f, 0, 0, -0.5f, 0, 1, 0, 0)]
    [InlineData(0, 2.5f, 0, 0, 2.5f, 1, 0, 0)]
    [InlineData(0, 2.5f, 2, 1, 2.5f, 2, 0, 0)]
    [InlineData(2, 0, 2.5f, 2, 1, 2.5f, 180, 0)]
    [InlineData(2.5f, 0, 2, 2.5f, 0, 1, 180, 0)]
    [InlineData(0, -0.5f, 0, 1, -0.5f, 0, 0, -60)]
    [InlineData(0, -0.5f, 2, 0, -0.5f, 1, 0, -60)]
    public void Turn_TheClickedSliceFollowsTheDragOnEveryFace(float x1, float y1, float z1, float x2, float y2, float z2, float dx, float dy) {
        SolvedCube();
        Orbit(dx, dy);
        Vector3 from = new Vector3(x1, y1, z1), to = new Vector3(x2, y2, z2);
        // Rounding and clamping each coordinate to 0..2 picks the touched piece whichever way
        // halves round; the first row maps (0, 0, -0.5) to piece "0 0 0".
        Vector3 start = new Vector3(Mathf.Clamp(Mathf.RoundToInt(x1), 0, 2), Mathf.Clamp(Mathf.RoundToInt(y1), 0, 2), Mathf.Clamp(Mathf.RoundToInt(z1), 0, 2));
        Transform piece = Piece(start.x + " " + start.y + " " + start.z);
        Turn(from, to);
        // The piece must have moved more than 0.5 along the drag; in the first row to - from is
        // (0, 1, 0), so it must rise more than 0.5 in y.
        Assert.True(Vector3.Dot(piece.position - start, to - from) > 0.5f, "moved to " + piece.position);
        Assert.False(CubeRubik.TestWin());
    }

    [Fact]
    public void Turn_AClickOnTheMarkerCancelsTheSelection() {
        SolvedCube();
        var before = Pieces();
        // The second click lands just outside the face, so no output mentions Side1 and no piece
        // moves.
        Assert.DoesNotContain("Side1", Turn(new Vector3(0, 0, -0.5f), new Vector3(0, 0, -1.06f)));
        Assert.Equal(before, Pieces());
    }

    [Fact]
    public void Win_ATurnAndItsReverseWinSubmitTheScoreUnderTheNameAndSpinTheCamera() {
        SolvedCube();
        // The first turn unsolves the cube; its reverse below solves it again and triggers the
        // win.
        Turn(new Vector3(0, 0, -0.5f), new Vector3(0, 1, -0.5f));
        Assert.Equal(Creator.GameState.Gaming, Creator.state);
        Assert.Contains("AudioSource plays Well_Done_CCBY3.ogg at volume 1", Turn(new Vector3(0, 1, -0.5f), new Vector3(0, 0, -0.5f)));
        Assert.True(Shows("Box: Win!"));
        Assert.Contains(GUI.lines, l => l.StartsWith("Box: Spended3600"));
        Vector3 camera = Camera.main.transform.position;
        Run("frames 30");
        // Over 30 frames the camera must travel more than 0.5, showing it spins after the win.
        Assert.True(Vector3.Distance(camera, Camera.main.transform.position) > 0.5f);
        Click("Again");
        Click("Records");
        Run("frames 2");
        Assert.True(Shows("Label: Alice [" + Color.green + "]"));
    }

    [Fact]
    public void SaveAndLoad_LoadPutsBackEveryPieceAndTheTimeAlsoInTheNextRun() {
        Begin("uname", "Alice");
        Assert.False(Shows("Button: Load"));
        Click("Start");
        UntilGaming();
        // 30 frames at 1/60 s is 0.5 s of play, which the saved time's range brackets.
        Run("frames 30");
        Click("Save");
        float time = PlayerPrefs.GetFloat("save1_time_3");
        Assert.InRange(time, 0.4f, 0.6f);
        var saved = Poses();
        Click("Menu");
        Run("frames 1");
        Assert.True(Shows("Button: Load"));
        // Size 4 has no save, so Load is hidden; Load depends on the chosen size.
        Run("slide 1 4", "frames 2");
        Assert.False(Shows("Button: Load"));

        // The next run of the player reads the file again.
        PlayerPrefs.path = PlayerPrefs.path;
        // The scene is built anew, and slider 1 goes back to size 3 so its save shows Load.
        Application.LoadScene(Program.BuildScene);
        Run("slide 1 3", "frames 2");
        Click("Load");
        UntilGaming();
        Assert.Equal(time, Creator.time);
        Assert.Equal(saved, Poses());
    }

    [Fact]
    public void Leave_MenuOrEscapeInAGameGoesBackToTheMenuAndEscapeThereQuits() {
        Begin("uname", "Alice");
        ((Creator)Object.FindObjectOfType(typeof(Creator))).GameStart();
        UntilGaming();
        // Escape in a game returns to the menu and removes the "Rubik" object.
        Run("key Escape", "frames 2");
        Assert.True(Shows("Button: Start"));
        Assert.Null(GameObject.Find("Rubik"));
        Click("Start");
        UntilGaming();
        Click("Menu");
        Run("frames 1");
        Assert.True(Shows("Button: Start"));
        Assert.False(Application.quitRequested);
        Run("key Escape", "frames 5");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Records_TheTwentyLowestTimesOfASizeOwnInGreenNoRecordsWhenNoneAndBackDropsTheCache() {
        Begin("uname", "Alice");
        var records = (Records)Object.FindObjectOfType(typeof(Records));
        // Submits Alice's times 25 down to 1 for size 5.
        for (int i = 25; i > 0; i--) records.SubmitScore(i, 5);
        Playtomic.Leaderboards.Save(new PlayerScore { playername = "Eve", points = 150, table = "RubikScores", playerid = "elsewhere", fields = { { "size", 5 } } }, r => { });
        Click("Records");
        Run("frames 1");
        Assert.True(Shows("Box: Records") && Shows("Box: 3"));
        Click("26");
        Run("frames 1");
        Assert.True(Shows("Label: No records [" + Color.white + "]"));
        Click("5");
        Run("frames 1");
        var rows = GUI.lines.Where(l => l.StartsWith("Label: ")).ToList();
        // Eve's 150 points sort between Alice's 1.00 and 2.00, so the twenty rows are Alice's 1 to
        // 19 plus Eve, and 20 to 25 drop out, giving 40 labels of name and time.
        Assert.Equal(40, rows.Count);
        Assert.Equal("Label: Alice [" + Color.green + "]", rows[0]);
        Assert.Equal("Label: 1.00 [" + Color.green + "]", rows[1]);
        Assert.Equal("Label: Eve [" + Color.white + "]", rows[2]);
        Assert.Equal("Label: 19.00 [" + Color.green + "]", rows[39]);

        // After Back, a newer score of 0.50 must show, so the board cannot come from a cache kept
        // before.
        Click("Back");
        Assert.Equal(Creator.GameState.Creating, Creator.state);
        records.SubmitScore(0.5f, 5);
        Click("Records");
        Click("5");
        Run("frames 1");
        Assert.True(Shows("Label: 0.50 [" + Color.green + "]"));
    }

    [Fact]
    public void Camera_TheRightButtonOrbitsBySensitivityAndTheWheelZoomsWithinItsLimits() {
        Begin("uname", "Alice");
        Transform orbit = GameObject.Find("CameraControll").transform;
        // Ten pixels each way give x 320 and y 235; with slider 2 at 2, ten pixels add 20 degrees
        // of yaw, 235 to 255.
        Orbit(10, 10);
        Assert.Equal(320, orbit.eulerAngles.x, 3);
        Assert.Equal(235, orbit.eulerAngles.y, 3);
        Run("slide 2 2", "frames 1");
        Orbit(10, 0);
        Assert.Equal(255, orbit.eulerAngles.y, 3);
        // Sixty frames of scrolling out or in reach the distance limits 25 and 2.
        Run("scroll -10", "frames 60");
        Assert.Equal(25, Vector3.Distance(Camera.main.transform.position, orbit.position), 2);
        Run("scroll 10", "frames 60");
        Assert.Equal(2, Vector3.Distance(Camera.main.transform.position, orbit.position), 2);
    }

    [Fact]
    public void Bounce_MovesToAndFroBetweenItsPoints() {
        Begin("uname", "Alice");
        Transform bounce = GameObject.Find("Bounce").transform;
        // 480 frames cover 8 s; the minimum near -3 comes before the maximum near 3, and the last
        // value has fallen back more than 1 below it.
        var xs = Enumerable.Range(0, 480).Select(i => { Run("frames 1"); return bounce.position.x; }).ToList();
        Assert.InRange(xs.Min(), -3, -2.85f);
        Assert.InRange(xs.Max(), 2.85f, 3);
        Assert.True(xs.IndexOf(xs.Min()) < xs.IndexOf(xs.Max()));
        Assert.True(xs[^1] < xs.Max() - 1);
    }

    [Fact]
    public void ColorPropertyChange_BlendsThroughItsColoursInTurnAndWraps() {
        Begin("uname", "Alice");
        Material material = GameObject.Find("ColorPropertyChange").GetComponent<Renderer>().sharedMaterial;
        // Runs the given number of frames, then reads the material's "_Color".
        Color At(int frames) { Run("frames " + frames); return (Color)material.properties["_Color"]; }
        Color c = At(59);
        Assert.True(c.r > 0.45f && c.g > 0.45f && c.b == 0);
        c = At(121);
        Assert.True(c.r == 0 && c.g > 0.45f && c.b > 0.45f);
        c = At(121);
        Assert.True(c.r > 0.45f && c.g == 0 && c.b > 0.45f);
    }

    [Fact]
    public void UNOShaderUVAnimate_ScrollsTheOffsetAndTurnsTheUVs() {
        Begin("uname", "Alice");
        // After 59 frames the offset is (0.50, 0.00) and the UV matrix turns 45 degrees about
        // (0.5, 0.5): the translation 0.5 - 0.707·0.5·(1 - 1) = 0.5 and 0.5 - 0.707 = -0.207.
        string look = Run("frames 59", "look UNOShaderUVAnimate");
        Assert.Contains("_MainTex (0.50, 0.00)", look);
        Assert.Contains("_UVMatrix 0.707 -0.707 0.000 0.500 0.707 0.707 0.000 -0.207 ", look);
    }
}
