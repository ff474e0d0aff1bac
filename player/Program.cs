// The host's part that Unity plays, and no more: it builds the scene, registers it as the one that
// Application.LoadLevel builds again, runs frames and feeds the commands typed on standard input.
using System;
using System.IO;
using UnityEngine;
using AnimData = UNOShaderHelper.UNOShaderHelperData.UNOShaderAnimData;

public static class Program {
    /// <summary>
    /// Reading stops at end of input, when ReadLine gives null, or once a command has set
    /// Application.quitRequested, which is checked before each read.
    /// </summary>
    public static void Main() {
        Application.LoadScene(BuildScene);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            try {
                Execute(line, Console.Out);
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
                // Bad numbers, too few numbers and unknown key names (Enum.Parse) land here. Any
                // other exception is not caught and ends the program.
                Console.WriteLine("cannot read: " + line);
            }
        }
    }

    public static void BuildScene() {
        // AddComponent calls Awake at once, so Creator's Awake runs before sky1 and sky2 are
        // assigned.
        var creator = new GameObject("Creator").AddComponent<Creator>();
        creator.sky1 = new Material("Hi-Tech");
        creator.sky2 = new Material("Clear Sky");
        var orbit = new GameObject("orbit");
        // Both objects start at the origin, and the parent setter keeps the world position, so
        // orbit stays at the origin as a child of center.
        orbit.transform.parent = new GameObject("center").transform;
        // Far enough out to see the largest cube, 10, from outside.
        orbit.AddComponent<CameraControll>().maxDistance = 25;

        var bounce = new GameObject("Bounce").AddComponent<Bounce>();
        bounce.transform.position = new Vector3(0, -5, 0);
        bounce.PointA = new GameObject("PointA").transform;
        bounce.PointA.position = new Vector3(-3, -5, 0);
        bounce.PointB = new GameObject("PointB").transform;
        bounce.PointB.position = new Vector3(3, -5, 0);
        bounce.speed = 1.5f;

        // The Renderer is already on the object when ColorPropertyChange is added and its Awake
        // runs.
        var change = WithMaterial("ColorPropertyChange", "Glow").gameObject.AddComponent<ColorPropertyChange>();
        change.propertyName = "_Color";
        change.colorValues = new[] { Color.red, Color.green, Color.blue };

        var water = WithMaterial("UNOShaderUVAnimate", "Water");
        // A Material here knows only the properties set on it, so this entry is what lets
        // HasProperty, GetTextureOffset and look find _MainTex.
        water.sharedMaterial.SetTextureOffset("_MainTex", Vector2.zero);
        var helper = water.gameObject.AddComponent<UNOShaderHelper>();
        helper.materialsList.Add(new UNOShaderHelper.UNOShaderHelperData { animate = {
            new AnimData { AnimateUV = AnimData.AnimateUVs.Scroll, propertyName = "_MainTex", ScrollSpeed = new Vector2(0.5f, 0) },
            new AnimData { AnimateUV = AnimData.AnimateUVs.Rotate, matrix = "_UVMatrix", RotatePivot = new Vector3(0.5f, 0.5f, 0), RotateSpeed = 45 } } });
        // The helper is assigned after AddComponent, so it is still unset while
        // UNOShaderUVAnimate's Awake runs.
        water.gameObject.AddComponent<UNOShaderUVAnimate>().compUNOShaderHelper = helper;
    }

    static Renderer WithMaterial(string objectName, string materialName) {
        var renderer = new GameObject(objectName).AddComponent<Renderer>();
        renderer.sharedMaterial = new Material(materialName);
        return renderer;
    }

    /// <summary>Runs one command; the README lists them.</summary>
    public static void Execute(string line, TextWriter output) {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        // Splits off the command word only: "aim 1 2 3" gives words[0] "aim" and rest "1 2 3".
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        // For rest "1 2 3", N(2) is 3. A missing word throws IndexOutOfRangeException, and a
        // doubled space gives an empty word and a FormatException; Main reports both.
        float N(int i) => float.Parse(rest.Split(' ')[i]);
        switch (words[0]) {
        case "frames":
            // Runs up to the given count of frames and stops early once a frame requests quit.
            // Zero or a negative count runs none.
            for (int i = int.Parse(rest); i > 0 && !Application.quitRequested; i--) Application.RunFrame();
            break;
        case "click": GUI.Click(rest); break;
        // "slide 2 0.5" makes the second slider of the next GUI pass return 0.5. The index is
        // truncated from the parsed float.
        case "slide": GUI.Slide((int)N(0), N(1)); break;
        case "type": GUI.Type(rest); break;
        case "mouse": Input.mousePosition = new Vector3(N(0), N(1), 0); break;
        case "aim":
            if (Camera.main == null) { output.WriteLine("no camera yet"); break; }
            Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(N(0), N(1), N(2)));
            Input.mousePosition = new Vector3(p.x, p.y, 0);
            break;
        case "press": Input.Press(rest); break;
        case "release": Input.Release(rest); break;
        case "scroll": Input.Scroll(float.Parse(rest)); break;
        case "key": Input.Key(Enum.Parse<KeyCode>(rest)); break;
        // Prints the controls of the last finished GUI pass, not of one in progress.
        case "show": GUI.lines.ForEach(output.WriteLine); break;
        case "look": Look(rest, output); break;
        default: output.WriteLine("unknown command: " + line); break;
        }
    }

    static void Look(string objectName, TextWriter output) {
        if (objectName == "") {
            Camera cam = Camera.main;
            output.WriteLine(cam == null ? "no camera yet" : "camera " + cam.transform.position + " background " + cam.backgroundColor + " skybox " + RenderSettings.skybox);
            return;
        }
        // Find takes the first object with this exact name in creation order, so of duplicates
        // only the oldest is shown.
        GameObject found = GameObject.Find(objectName);
        if (found == null) { output.WriteLine("no object " + objectName); return; }
        output.WriteLine(objectName + " " + found.transform.position);
        // An object without a Renderer, or with an empty material slot, prints only its position.
        Material material = found.GetComponent<Renderer>()?.sharedMaterial;
        if (material != null)
            foreach (var property in material.properties) output.WriteLine("  " + property.Key + " " + property.Value);
    }
}
