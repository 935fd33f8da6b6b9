/*
 * Flips an NGUI sprite through named frames, computing the frame from time since level load rather
 * than accumulating it, so instances with the same rate stay in step.
 */
using UnityEngine;

public class SpritePlay : MonoBehaviour 
{
	public string[] frames;
	public float framesPerSecond;
	public StepType stepType;
	public enum StepType
	{
		Loop,
		Pingpang
	}

	public bool autoSize;

	private int currFrameIndex;
	private UISprite show;

	void Awake ()
	{
		show = gameObject.GetComponent<UISprite>();
	}
    
	void Start () 
	{
	
	}

	void Update () 
	{
		if(frames == null || show == null)
		{
			return;
		}
		if(GetFramesCount() == 0)
		{
			return;
		}
		switch(stepType)
		{
		case StepType.Loop:
			currFrameIndex = (int)(Time.timeSinceLevelLoad * framesPerSecond) % GetFramesCount();
			break;
		case StepType.Pingpang:
			// Ping-pong walks up and back without repeating the top frame: 4 frames give a 7-step
			// cycle 0,1,2,3,2,1,0.
			int cycleLength = GetFramesCount() * 2 - 1;
			currFrameIndex = (int)(Time.timeSinceLevelLoad * framesPerSecond) % (cycleLength);
			if(currFrameIndex >= GetFramesCount())
			{
				currFrameIndex = cycleLength - currFrameIndex - 1;
			}
			break;
		}
		show.spriteName = frames[currFrameIndex];
		if(autoSize)
		{
			show.MakePixelPerfect();
		}
	}

	public int GetFramesCount()
	{
		return frames == null ? 0 : frames.Length;
	}
}
