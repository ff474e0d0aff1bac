/*
 * Cycles a material colour property through colorValues, blending each pair over time seconds. It
 * writes to the shared material, so every renderer using that material changes too.
 */
using UnityEngine;

public class ColorPropertyChange : MonoBehaviour
{
    public string propertyName;
    public Color[] colorValues;
    public float time = 2f;

    private int currentIndex;
    private int nextIndex;
    private float timer;

    void Start()
    {
        if (colorValues == null || colorValues.Length < 2)
        {
            Debug.Log("Need to setup colorValues array in inspector");
        }

        nextIndex = (currentIndex + 1) % colorValues.Length;
    }

    void Update()
    {
        timer = timer + Time.deltaTime;
        // With three colours the blends run 0→1, 1→2, 2→0. Time past the limit is dropped when
        // timer resets to zero.
        if (timer > time)
        {
            currentIndex = (currentIndex + 1) % colorValues.Length;
            nextIndex = (currentIndex + 1) % colorValues.Length;
            timer = 0;
        }
        Color value = Color.Lerp(colorValues[currentIndex], colorValues[nextIndex], timer / time);
        GetComponent<Renderer>().sharedMaterial.SetColor(propertyName, value);
    }
}
