/*
 * Provides static UI helpers: an off-screen capture of the ui layer, and prefab copies placed
 * under a parent with that parent's layer. It also gives a screen width scaled to a 960-unit
 * height and formats numbers.
 */
using System;
using UnityEngine;

public class Util {

    /// <summary>
    /// Renders only the "ui" layer through a copy of the camera tagged Player into a new texture;
    /// the temporary camera and its RenderTexture are destroyed once read.
    /// </summary>
    public static Texture ScreenShot()
    {
        GameObject go = new GameObject();
        Camera camera = go.AddComponent<Camera>();
        GameObject currentCamera = GameObject.FindGameObjectWithTag("Player");
        camera.CopyFrom(currentCamera.camera);
        camera.cullingMask = 1 << LayerMask.NameToLayer("ui");
        int screenHeight = Screen.height;
        int screenWidth = Screen.width;
        RenderTexture rt = new RenderTexture(screenWidth, screenHeight, 8, RenderTextureFormat.Default);
        camera.targetTexture = rt;
        camera.Render();
        // ReadPixels reads from RenderTexture.active, so rt must be active here; clearing it
        // afterwards restores normal rendering.
        RenderTexture.active = rt;
        Texture2D png = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);
        png.ReadPixels(new Rect(0, 0, rt.width, screenHeight), 0, 0);
        png.Apply();
        RenderTexture.active = null;
        camera.targetTexture = null;
        GameObject.Destroy(rt);
        GameObject.Destroy(go);

        return png;
    }
    /// <summary>
    /// 制作副本
    /// </summary>
    public static GameObject InstantiateLayer(GameObject ob, Transform parent)
    {
        if (ob == null)
            return null;

        // Setting transform.parent keeps the world placement, so the prefab's local position,
        // rotation and scale are saved first and reapplied under the new parent. The whole
        // hierarchy then takes the parent's layer.
        Vector3 pos = ob.transform.localPosition;
        Quaternion rot = ob.transform.localRotation;
        Vector3 scale = ob.transform.localScale;
        GameObject go = UnityEngine.Object.Instantiate(ob) as GameObject;
        go.transform.parent = parent;
        go.transform.localPosition = pos;
        go.transform.localRotation = rot;
        go.transform.localScale = scale;
        SetLayer(go, parent.gameObject.layer);
        return go;
    }

    public static void SetLayer(GameObject ob, int layer)
    {
        ob.layer = layer;
        for (int i = 0; i < ob.transform.childCount; i++)
        {
            GameObject child = ob.transform.GetChild(i).gameObject;
            SetLayer(child, layer);
        }
    }

    public static int Width
    {
        // Gives the screen width scaled to a 960-high frame: 1920 × 1080 gives 1920 * 960 / 1080 =
        // 1706 after integer division.
        get { return Screen.width * 960 / Screen.height; }
    }

    public static string StrNumber(long c)
    {
        return string.Format("{0:N0}", c);
    }
    public static string StrNumber(ulong c)
    {
        return string.Format("{0:N0}", c);
    }
    public static string StrNumber(float c)
    {
        return string.Format("{0:N1}", c);
    }
    public static string StrNumber(double c)
    {
        return string.Format("{0:N1}", c);
    }
    /// <summary>
    /// Integer division truncates to whole units before the localized format is applied: 123,456
    /// gives 12 with util_unit, and 250,000,000 gives 2 with util_unit1. Values below 10,000,
    /// negatives included, print as plain digits.
    /// </summary>
    public static string changeNumber(long c)
    {
        if (c >= 10000 && c < 100000000)
        {
            return string.Format(TxtReader.LocalString("util_unit"), c / 10000);
        }
        if (c >= 100000000 && c < 1000000000000)
        {
            return string.Format(TxtReader.LocalString("util_unit1"), c / 100000000);
        }
        if (c >= 1000000000000)
        {
            return string.Format(TxtReader.LocalString("util_unit2"), c / 1000000000000);
        }
        return c.ToString();
    }
}
