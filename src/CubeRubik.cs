/*
 * Builds a cube puzzle from primitive cubes, saves and restores its transforms through
 * PlayerPrefs, and checks for a solved state. Construct creates only the outer shell of unit
 * cubies on an integer grid and tags each one "Player". It gives each exterior face a thin
 * coloured sticker child tagged with that face, and puts a "Rubik" object with a box collider at
 * the grid centre in rubikCenter. SaveGame and LoadGame find cubies by that tag and by name, and
 * the stickers move with their parents. TestWin reads the stickers' world positions by face tag.
 */
using System.Text;
using System.Linq;
using UnityEngine;
using System;

public class CubeRubik
{
    public Material side;
    public static Transform rubikCenter;
    public CubeRubik()
    {
    }

    /// <summary>
    /// Each record is "name:px:py:pz:ex:ey:ez;" for every "Player" object. The records are stored
    /// with Creator.time under keys that include size, so each size has its own save slot.
    /// </summary>
    public static void SaveGame(int size)
    {

        StringBuilder builder = new StringBuilder();
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Player");

        foreach (var obj in objs) {
            builder.Append(obj.name);
            builder.Append(":" + obj.transform.position.x + ":" + obj.transform.position.y + ":" + obj.transform.position.z);
            builder.Append(":" + obj.transform.eulerAngles.x + ":" + obj.transform.eulerAngles.y + ":" + obj.transform.eulerAngles.z);
            builder.Append(";");
        }

        PlayerPrefs.SetString("save1_" + size, builder.ToString());
        PlayerPrefs.SetFloat("save1_time_" + size, Creator.time);
        Debug.Log("Save: " + builder.ToString());
    }

    public static void LoadGame(int size)
    {
        // A missing key yields an empty string, which splits into no records and leaves every
        // transform unchanged.
        string save = PlayerPrefs.GetString("save1_" + size);
        string[] records = save.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

        foreach (var record in records) {
            string[] par = record.Split(new char[] {':'}, System.StringSplitOptions.RemoveEmptyEntries);
            // Cubie names are "i j k" with spaces, so splitting on ':' keeps the whole name in
            // par[0].
            var tr = GameObject.Find(par[0]).transform;
            tr.position = new Vector3(float.Parse(par[1]), float.Parse(par[2]), float.Parse(par[3]));
            tr.eulerAngles = new Vector3(float.Parse(par[4]), float.Parse(par[5]), float.Parse(par[6]));
        }

        // If this size has no saved time, Creator.time falls back to 36000.
        Creator.time = PlayerPrefs.GetFloat("save1_time_" + size, 36000);
    }

    public static GameObject[,,] Construct(int size)
    {
        var rMat = Resources.Load("Red", typeof(Material)) as Material;
        var drMat = Resources.Load("Orange", typeof(Material)) as Material;
        var whMat = Resources.Load("White", typeof(Material)) as Material;
        var yeMat = Resources.Load("Yellow", typeof(Material)) as Material;
        var grMat = Resources.Load("Green", typeof(Material)) as Material;
        var blMat = Resources.Load("Blue", typeof(Material)) as Material;
        var blackMat = Resources.Load("Black", typeof(Material)) as Material;

        // Interior cells stay null; only cells with an index at 0 or size-1 receive a cubie.
        var allObj = new GameObject[size, size, size];
        GameObject rubik = new GameObject("Rubik");

        BoxCollider col = rubik.AddComponent<BoxCollider>();
        col.size = Vector3.one * size;

        // Centres the Rubik object in the 0..size-1 grid. Size 3 gives floor(1.5)=1, so (1,1,1);
        // size 4 gives floor(2)-0.5=1.5.
        if (size % 2 != 0)
        {
            rubik.transform.position = Vector3.one * Mathf.FloorToInt((float)size / 2);
        }
        else
        {
            rubik.transform.position = Vector3.one * (Mathf.FloorToInt((float)size / 2) - 0.5f);
        }

        rubikCenter = rubik.transform;

        for (int i = 0; i < size; i++)
        {            
            for (int j = 0; j < size; j++)
            {
                for (int k = 0; k < size; k++)
                {
                    if (i == 0 || j == 0 || k == 0 || i == size - 1 || j == size - 1 || k == size - 1)
                    {
                        allObj[i, j, k] = GameObject.CreatePrimitive(PrimitiveType.Cube);
                        // The cubies' own colliders are removed, leaving the single box collider
                        // on the Rubik object.
                        UnityEngine.Object.Destroy(allObj[i, j, k].GetComponent<Collider>());
                        allObj[i, j, k].transform.position = new Vector3(i, j, k);
                        allObj[i, j, k].transform.localScale = Vector3.one;
                        allObj[i, j, k].tag = "Player";
                        allObj[i, j, k].name = i + " " + j + " " + k;
                        allObj[i, j, k].GetComponent<Renderer>().sharedMaterial = blackMat;
                    }
                }
            }
        }

        // Each of the six loops covers one face. It parents a 0.95-wide, 0.1-thick sticker to the
        // matching edge cubie and offsets it half a unit outward onto the cubie's outer surface.
        // This loop covers the k = 0 (-z) side.
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                var obj = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
                obj.tag = "forward";
                obj.GetComponent<Renderer>().sharedMaterial = blMat;
                obj.parent = allObj[i, j, 0].transform;
                obj.localPosition = -Vector3.forward / 2;
                obj.localScale = new Vector3(0.95f, 0.95f, 0.1f);
                UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
            }
        }

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                var obj = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
                obj.tag = "back";
                obj.name = i + ":" + j;
                obj.GetComponent<Renderer>().sharedMaterial = grMat;
                obj.parent = allObj[i, j, size - 1].transform;
                obj.localPosition = Vector3.forward / 2;
                obj.localScale = new Vector3(0.95f, 0.95f, 0.1f);
                UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
            }
        }

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                var obj = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
                obj.tag = "left";
                obj.name = i + ":" + j;
                obj.GetComponent<Renderer>().sharedMaterial = whMat;
                // The face lies in the y–z plane, so here i walks z and j walks y.
                obj.parent = allObj[0, j, i].transform;
                obj.localPosition = -Vector3.right / 2;
                obj.localScale = new Vector3(0.1f, 0.95f, 0.95f);
                UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
            }
        }

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                var obj = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
                obj.tag = "right";
                obj.name = i + ":" + j;
                obj.GetComponent<Renderer>().sharedMaterial = yeMat;
                obj.parent = allObj[size - 1, j, i].transform;
                obj.localPosition = Vector3.right / 2;
                obj.localScale = new Vector3(0.1f, 0.95f, 0.95f);
                UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
            }
        }

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                var obj = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
                obj.tag = "up";
                obj.name = i + ":" + j;
                obj.GetComponent<Renderer>().sharedMaterial = rMat;
                // For the top and bottom faces, j walks x and i walks z.
                obj.parent = allObj[j, size - 1, i].transform;
                obj.localPosition = Vector3.up / 2;
                obj.localScale = new Vector3(0.95f, 0.1f, 0.95f);
                UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
            }
        }

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                var obj = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
                obj.tag = "down";
                obj.name = i + ":" + j;
                obj.GetComponent<Renderer>().sharedMaterial = drMat;
                obj.parent = allObj[j, 0, i].transform;
                obj.localPosition = -Vector3.up / 2;
                obj.localScale = new Vector3(0.95f, 0.1f, 0.95f);
                UnityEngine.Object.Destroy(obj.GetComponent<Collider>());
            }
        }

        return allObj;
    }

    /// <summary>
    /// A face counts as solved when all stickers with that tag share one world x, y or z value,
    /// that is, when they lie in one plane. Coordinates are scaled by 8 and rounded so small float
    /// drift after rotations compares equal. For example, every sticker at x = -0.5 gives -4. With
    /// no tagged objects, all three flags stay true.
    /// </summary>
    static bool TestWinOne(string tag) {
        bool x = true;
        bool y = true;
        bool z = true;
        // null marks the first sticker's value as not yet recorded.
        int? x0 = null;
        int? y0 = null;
        int? z0 = null;
        var res = GameObject.FindGameObjectsWithTag(tag);
        foreach (var o in res) {
            int x1 = Mathf.RoundToInt(o.transform.position.x * 8);
            if (x0 != null) {
                if (x0 != x1) {
                    x = false;
                }
            } else {
                x0 = x1;
            }
            int y1 = Mathf.RoundToInt(o.transform.position.y * 8);
            if (y0 != null) {
                if (y0 != y1) {
                    y = false;
                }
            } else {
                y0 = y1;
            }
            int z1 = Mathf.RoundToInt(o.transform.position.z * 8);
            if (z0 != null) {
                if (z0 != z1) {
                    z = false;
                }
            } else {
                z0 = z1;
            }
        }

        // A single constant axis is enough for the face to pass.
        return x | y | z;
    }

    /// <summary>
    /// Every one of the six faces must pass; &amp;&amp; stops at the first face that fails.
    /// </summary>
    public static bool TestWin()
    {
        return TestWinOne("forward") &&
             TestWinOne("back") &&
             TestWinOne("left") &&
             TestWinOne("right") &&
             TestWinOne("up") &&
             TestWinOne("down");
    }
}
