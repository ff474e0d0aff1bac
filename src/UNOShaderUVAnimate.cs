/*
 * Animates the texture coordinates of one material slot, driven by the animation entries that
 * compUNOShaderHelper holds at index matId. Start seeds each scroll entry's UVOffset from the
 * material's current offset. LateUpdate then advances scroll offsets and rotation angles by
 * elapsed time and writes them to the material. The accumulated offset and angle are kept on those
 * entries.
 */
using UnityEngine;
using System;

public class UNOShaderUVAnimate : MonoBehaviour
{
    public UNOShaderHelper compUNOShaderHelper;
    public Int32 matId;

    void Start()
    {
        if (GetComponent<Renderer>().sharedMaterials[matId] != null)
        {
            for (Int32 i = 0; i < compUNOShaderHelper.materialsList[matId].animate.Count; i++)
            {
                if (compUNOShaderHelper.materialsList[matId].animate[i].AnimateUV == UNOShaderHelper.UNOShaderHelperData.UNOShaderAnimData.AnimateUVs.Scroll
                    && GetComponent<Renderer>().sharedMaterials[matId].HasProperty(compUNOShaderHelper.materialsList[matId].animate[i].propertyName)
                ) {
                    // Seeding from the material's own offset makes scrolling continue from where
                    // the material starts instead of jumping to zero.
                    compUNOShaderHelper.materialsList[matId].animate[i].UVOffset = GetComponent<Renderer>().sharedMaterials[matId].GetTextureOffset(compUNOShaderHelper.materialsList[matId].animate[i].propertyName);
                }
            }
        }
    }

    void Update()
    {
    }

    void LateUpdate()
    {
        if (GetComponent<Renderer>().sharedMaterials[matId] != null)
        {
            for (Int32 i = 0; i < compUNOShaderHelper.materialsList[matId].animate.Count; i++)
            {
                if (compUNOShaderHelper.materialsList[matId].animate[i].AnimateUV == UNOShaderHelper.UNOShaderHelperData.UNOShaderAnimData.AnimateUVs.Scroll
                    && GetComponent<Renderer>().sharedMaterials[matId].HasProperty(compUNOShaderHelper.materialsList[matId].animate[i].propertyName)
                ) {
                    // The offset grows by ScrollSpeed per second. For example, a speed of (0.5, 0)
                    // moves the texture half its width each second.
                    compUNOShaderHelper.materialsList[matId].animate[i].UVOffset += compUNOShaderHelper.materialsList[matId].animate[i].ScrollSpeed * Time.deltaTime;

                    // With instantiate set, Renderer.materials gives this renderer its own
                    // material copies, so only this object scrolls. Otherwise the shared material
                    // changes for every renderer that uses it.
                    if (compUNOShaderHelper.materialsList[matId].animate[i].instantiate)
                    {
                        GetComponent<Renderer>().materials[matId].SetTextureOffset(compUNOShaderHelper.materialsList[matId].animate[i].propertyName, compUNOShaderHelper.materialsList[matId].animate[i].UVOffset);
                    }
                    else
                    {
                        GetComponent<Renderer>().sharedMaterials[matId].SetTextureOffset(compUNOShaderHelper.materialsList[matId].animate[i].propertyName, compUNOShaderHelper.materialsList[matId].animate[i].UVOffset);
                    }
                }
                if (compUNOShaderHelper.materialsList[matId].animate[i].AnimateUV == UNOShaderHelper.UNOShaderHelperData.UNOShaderAnimData.AnimateUVs.Rotate)
                {
                    // Together the three matrices rotate about RotatePivot. m1 moves the pivot to
                    // the origin, m2 rotates about Z, and m3 moves it back; m3 * m2 * m1 applies
                    // m1 first. With a pivot of (0.5, 0.5) the texture turns about its centre.
                    Matrix4x4 m1 = Matrix4x4.TRS(-compUNOShaderHelper.materialsList[matId].animate[i].RotatePivot, Quaternion.identity, Vector3.one);
                    // UVRotate is incremented inside the argument, so the stored angle advances by
                    // RotateSpeed degrees per second as the matrix is built.
                    Matrix4x4 m2 = Matrix4x4.TRS(
                        Vector3.zero,
                        Quaternion.Euler(0, 0, compUNOShaderHelper.materialsList[matId].animate[i].UVRotate += compUNOShaderHelper.materialsList[matId].animate[i].RotateSpeed * Time.deltaTime), 
                        Vector3.one
                    );
                    Matrix4x4 m3 = Matrix4x4.TRS(compUNOShaderHelper.materialsList[matId].animate[i].RotatePivot, Quaternion.identity, Vector3.one);

                    // The same instantiate rule applies here: either this renderer's own copy or
                    // the shared material receives the matrix.
                    if (compUNOShaderHelper.materialsList[matId].animate[i].instantiate)
                    {
                        GetComponent<Renderer>().materials[matId].SetMatrix(compUNOShaderHelper.materialsList[matId].animate[i].matrix, m3 * m2 * m1);
                    }
                    else
                    {
                        GetComponent<Renderer>().sharedMaterials[matId].SetMatrix(compUNOShaderHelper.materialsList[matId].animate[i].matrix, m3 * m2 * m1);
                    }
                }
            }
        }
    }
}
