/*
 * Animates an attached UISprite by switching its spriteName through frameName at fps. StartFrame
 * adds or reuses the component, shows frame 0 and restarts the clock; Update then derives the
 * frame index from elapsed time. In once mode it stops after the last frame and raises doFinished,
 * loop wraps with modulo, and pingpang changes nothing.
 */
using UnityEngine;

public class FrameSprite : MonoBehaviour {

    public string[] frameName;
    public LoopType loopType;
    public float fps;
    float startTime;
    int currFrameIdx = 1;
    public delegate void OnFinished();
    public event OnFinished doFinished;
    bool isFinished;

    public enum LoopType
    {
        once,
        loop,
        pingpang
    }

    void Start()
    {
        isFinished = false;
        startTime = Time.time;
    }

	void Update () {
        if (isFinished) {
            return;
        }
        if (frameName == null || frameName.Length == 0)
        {
            return;
        }
	    // Example: 0.5 s at 12 fps gives frame 6.
	    int frame = (int)((Time.time - startTime) * fps);
        if (loopType == LoopType.once)
        {
            // A frame equal to the one already shown is skipped, so the sprite is not reassigned
            // every Update.
            if (frame == currFrameIdx)
            {
                return;
            }
            currFrameIdx = frame;
            if (frame < frameName.Length)
            {
                SetSpriteName(frame);
            }
            else
            {
                // Past the last frame: marking it finished makes later Updates return early, so
                // doFinished fires once.
                isFinished = true;
                if (doFinished != null)
                {
                    doFinished();
                }
            }
        }
        else if (loopType == LoopType.loop)
        {
            frame = frame % frameName.Length;
            if (frame == currFrameIdx)
            {
                return;
            }
            SetSpriteName(frame);
        }
        else if (loopType == LoopType.pingpang)
        {
            return;
        }
	}

    /// <summary>
    /// Ignores indices past the end, and resizes the sprite to its pixel size after switching.
    /// </summary>
    public void SetSpriteName(int frameIdx)
    {
        if (frameName == null || frameIdx >= frameName.Length)
        {
            return;
        }
        currFrameIdx = frameIdx;
        if (!gameObject.GetComponent<UISprite>())
        {
            return;
        }
        gameObject.GetComponent<UISprite>().spriteName = frameName[frameIdx];
        gameObject.GetComponent<UISprite>().MakePixelPerfect();
    }

    public static void StartFrame(GameObject go, string[] frames, float fps, LoopType type)
    {
        FrameSprite frame = go.GetComponent<FrameSprite>();
        if (frame == null)
        {
            frame = go.AddComponent<FrameSprite>();
        }
        frame.frameName = frames;
        frame.fps = fps;
        frame.loopType = type;
        frame.SetSpriteName(0);
        frame.startTime = Time.time;
        frame.isFinished = false;
        if (!frame.enabled)
        {
            frame.enabled = true;
        }
    }
}
