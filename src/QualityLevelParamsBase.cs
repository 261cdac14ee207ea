/*
 * Base per-level settings that QualityController reads for load time, skybox, shadows, camera
 * distance, per-layer culling and fog; cullingDistances lines up index by index with
 * qualityCullingMasks.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QualityLevelParamsBase {

    public float sceneLoadTime;
    public bool useCubemap = true;
    public bool blobShadowsEnabled = true;
    public bool shadowsEnabled;

    public List<float> cullingDistances;
    public float cameraDistance = 20f;

    public bool fogEnabled = true;
    public float fogStart = 15f;
    public float fogEnd = 25f;
    public float fogDensity = 0.02f;

    public bool flareEnabled = true;

}
