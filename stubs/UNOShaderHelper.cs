// Stand-in for the UNO shader asset's helper component (not here): it holds, per material slot, the UV
// animations that UNOShaderUVAnimate runs.
using System.Collections.Generic;
using UnityEngine;

public class UNOShaderHelper : MonoBehaviour {
    public List<UNOShaderHelperData> materialsList = new List<UNOShaderHelperData>();

    public class UNOShaderHelperData {
        public List<UNOShaderAnimData> animate = new List<UNOShaderAnimData>();

        public class UNOShaderAnimData {
            public enum AnimateUVs { Scroll, Rotate }
            public AnimateUVs AnimateUV;
            public string propertyName;
            public Vector2 UVOffset;
            public Vector2 ScrollSpeed;
            public bool instantiate;
            public Vector3 RotatePivot;
            public float UVRotate;
            public float RotateSpeed;
            public string matrix;
        }
    }
}
