/*
 * Measures frames per second into the static frame once a second, dividing the frames since the
 * last sample by the elapsed level time. Also flags devices with fewer than two processors as
 * IsLow, which Factory and GameUI use to slow spawning and drop to the low-frame mode.
 */
using UnityEngine;
using System.Collections;

public class FrameControl : MonoBehaviour {

    public static bool IsLow = true;
    float frameCount = 0;
    float startTime = 0;
    public static int frame = 0;

    private void Awake() {
        frameCount = Time.frameCount;
        startTime = Time.timeSinceLevelLoad;
        if (frame == 0) {
            frame = 0;
        }
        IsLow = SystemInfo.processorCount < 2;
        StartCoroutine(CalcFrame());
    }
    IEnumerator CalcFrame() {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            while (Time.timeSinceLevelLoad - startTime < 1f) {
                yield return null;
            }
            frame = (int)((Time.frameCount - frameCount) / (Time.timeSinceLevelLoad - startTime));
            frameCount = Time.frameCount;
            startTime = Time.timeSinceLevelLoad;
        }
    }
}
