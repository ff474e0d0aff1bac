/*
 * Builds cubes on a fresh PlayerPrefs file and an empty scene, then checks that TestWin holds
 * until the x == 0 slice turns, that SaveGame and LoadGame round-trip every piece's pose and
 * Creator.time, and that loading a size with no save moves nothing and sets the time to 36000.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The cube's rules, through CubeRubik as Controll calls it.</summary>
public class CubeRubikTests {
    static GameObject[,,] Build(int size) {
        // Setting the path drops the cached prefs, so each test reads its own new temp file rather
        // than an earlier test's saves.
        PlayerPrefs.path = System.IO.Path.GetTempFileName();
        Application.LoadScene(() => { });
        return CubeRubik.Construct(size);
    }

    /// <summary>Turns the x == 0 slice of a size-3 cube a quarter about its axis, as Controll does.</summary>
    static void TurnLeftSlice() {
        // The pivot sits at (1,1,1), the middle of a size-3 cube whose pieces lie at whole
        // coordinates 0 to 2.
        Transform pivot = new GameObject("Center").transform;
        pivot.position = Vector3.one;
        var slice = GameObject.FindGameObjectsWithTag("Player").Where(p => Mathf.RoundToInt(p.transform.position.x) == 0).ToList();
        slice.ForEach(p => p.transform.parent = pivot);
        // Children follow the pivot's quarter turn about x, and once unparented they keep their
        // turned world poses.
        pivot.localEulerAngles = new Vector3(90, 0, 0);
        slice.ForEach(p => p.transform.parent = null);
    }

    [Fact]
    public void ABuiltCubeIsSolvedUntilASliceTurns() {
        var cube = Build(3);
        // 3x3x3 is 27 slots, and the empty centre leaves 26 pieces.
        Assert.Equal(26, cube.Cast<GameObject>().Count(p => p != null));
        Assert.Null(cube[1, 1, 1]);
        Assert.True(CubeRubik.TestWin());
        TurnLeftSlice();
        Assert.False(CubeRubik.TestWin());
    }

    [Fact]
    public void LoadPutsBackThePiecesAndTheTimeThatSaveWrote() {
        Build(3);
        TurnLeftSlice();
        Creator.time = 12.5f;
        CubeRubik.SaveGame(3);
        // Poses keeps each piece's forward and right as well as its position, so facing is
        // compared too.
        var saved = Play.Poses();

        Application.LoadScene(() => { });
        CubeRubik.Construct(3);
        // Zeroing the time first proves that LoadGame sets it.
        Creator.time = 0;
        CubeRubik.LoadGame(3);
        Assert.Equal(saved, Play.Poses());
        Assert.Equal(12.5f, Creator.time);
        Assert.False(CubeRubik.TestWin());
    }

    [Fact]
    public void LoadWithNoSaveForTheSizeMovesNothingAndSetsTheTimeTo36000() {
        Build(4);
        var before = Play.Pieces();
        CubeRubik.LoadGame(4);
        Assert.Equal(before, Play.Pieces());
        Assert.Equal(36000, Creator.time);
    }
}
