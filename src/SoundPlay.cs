/*
 * Static methods choose a clip and call Play, which spawns a child GameObject with an AudioSource
 * and a SoundPlayCtr for each sound. currSoundType records which long-running track is playing, so
 * Background does not restart over itself or over eating music; Stop destroys every child and
 * resets it. All methods rely on the single instance set in Awake and on the on flag, which the
 * on_off button toggles and the PlayerPrefs key "sound" persists.
 */
using UnityEngine;
using System.Collections;

public class SoundPlay : MonoBehaviour 
{
	public const float SOUND_MAX = 0.7f;
	public enum SoundType
	{
		None,
		Background,
		eat,
		fuck,
		click,
		movemoutain,
		mEater
	}

	private static SoundPlay instance;
	public AudioClip click;
	public AudioClip fuck;
	public AudioClip common;
	public AudioClip eat;
	public AudioClip error;
	public AudioClip[] movemoutain;
	public AudioClip[] mEater;
	public Button on_off;
	public static bool turndown = false;

	private static bool on = true;
	private static SoundType currSoundType = SoundType.None;
	public static SoundType clickType = SoundType.None;

	void Awake ()
	{
		instance = this;

		on_off.eClick += delegate(GameObject target) 
		{
			on = !on;
			if(on)
			{
				on_off.GetComponent<UISprite>().spriteName = "60100_1";
				Background();
			}
			else	
			{
				on_off.GetComponent<UISprite>().spriteName = "60100_2";
				Stop();
			}
			PlayerPrefs.SetInt("sound", on ? 1 : 0);
		};

		// Default 1 means sound is on at first launch.
		on = PlayerPrefs.GetInt("sound", 1) == 1;
		if (on) {
			on_off.GetComponent<UISprite> ().spriteName = "60100_1";
			Background ();
		} else {
			on_off.GetComponent<UISprite>().spriteName = "60100_2";
			Stop();
		}
	}

	public static void Background()
	{
		if(instance == null || instance.common == null || (!on))
		{
			return;
		}
		// Background is not restarted while it or eating music is running, and waits until the
		// opening animation has played.
		if(currSoundType == SoundType.Background || currSoundType == SoundType.eat)
		{
			return;
		}
		if(!Main.instance.openAniPlayed)
		{
			return;
		}
		Stop();
		currSoundType = SoundType.Background;
		Play(instance.common, true, false);
	}

	public static void Eat()
	{
		if(instance == null || instance.eat == null || (!on))
		{
			return;
		}
		Stop();
		currSoundType = SoundType.eat;
		Play(instance.eat, true, false);
	}

	public static void Click()
	{
		if(instance == null || instance.click == null || (!on))
		{
			return;
		}

		// In click mode, any mountain click sound still playing is removed first, then the current
		// mountain's own click clip is loaded from Resources/music if it has one.
		if (clickType == SoundType.click) {
			instance.StopClick ();
			if (!Mountain.instance.info.clickSound.Equals (string.Empty)) {
				AudioClip clip = Resources.Load ("music/" + Mountain.instance.info.clickSound) as AudioClip;
				Play (clip, false, false);
			} else {
				Play (instance.click, false, false);
			}
		} else {
			Play(instance.click, false, false);
		}
	}

	public static void Fuck()
	{
		if(instance == null || instance.fuck == null || (!on))
		{
			return;
		}
        Play(instance.fuck, false, false);
        // After two seconds either resume mountain music, if still in state 移山, or return to
        // background music.
        if (Mountain.instance.isMoveMountain)
        {
			instance.StartCoroutine(instance.DelayMoveMountain2());
        }
        else
        {
            instance.StartCoroutine(instance.DelayBackground());
        }
	}

	public static void MoveMoutain()
	{
		if(instance == null || instance.movemoutain == null || (!on))
		{
			return;
		}
		// Music only changes on levels that are multiples of five.
		if (Mountain.instance.info.level % 5 != 0) {
			return;
		}
		Stop ();

		if (!Mountain.instance.info.passed) {
			// Level 5 uses movemoutain[0]; levels past 70 have no track of their own.
			int track = Mountain.instance.info.level / 5;
		
			if (track <= 14) {
				Play (instance.movemoutain [track - 1], true, false);
			}
		} else {
			Stop ();
			instance.DelayMoveMountain ();
		}

		// The final mountain overrides whatever was started above with movemoutain[15], so that
		// array needs at least 16 clips.
		if (MountainCtr.instance != null && MountainCtr.instance.isFinal) {
			Stop ();
			currSoundType = SoundType.movemoutain;
			Play (instance.movemoutain [15], true, false);
		}
	}

	public static void mEaterMusic()
	{
		if(instance == null || instance.mEater == null || (!on))
		{
			return;
		}
		// mEaster.type selects the clip: NORMAL runs the intro-then-jingle coroutine, FAIL and
		// SUCCEED play mEater[8] and mEater[9] once, and any other type loops the track for the
		// level's tens, e.g. level 37 loops mEater[3].
		if (mEaster.type == mEaster.AlertType.NORMAL) {
			instance.StartCoroutine("mEaterNormalPlay");
		} else if (mEaster.type == mEaster.AlertType.FAIL) {
			Play (instance.mEater [8], false, false);
		} else if (mEaster.type == mEaster.AlertType.SUCCEED) {
			Play (instance.mEater [9], false, false);
		} else {
			Stop();
			int track = Mountain.instance.info.level / 10;
			Play(instance.mEater[track], true, false);
		}
	}

	private IEnumerator mEaterNormalPlay()
	{
		AudioClip clip;
		// Clip names pad the number with "00"; level 25 gives track 3 and loads "music/003". If
		// the clip fails to load, mEater[7] plays at once without the 1.5 second wait.
		if (OpenAni.openAniMusic == 0) {
			clip = Resources.Load ("music/001") as AudioClip;
		} else {
			int track = Mountain.instance.info.level / 10 + 1;
			clip = Resources.Load("music/" + string.Format("00{0}", track)) as AudioClip;
		}
		if (clip != null) {
			Play (clip, false, false);
			yield return new WaitForSeconds (1.5f);
		}
		Play(instance.mEater[7], false, false);
	}
	
	public static void OpenAniMusic()
	{
		if(instance == null || instance.mEater == null || (!on))
		{
			return;
		}
		if (OpenAni.openAniMusic == -1) {
			Play (instance.mEater [2], true, false);
		} else if (OpenAni.openAniMusic == 0) {
			instance.StartCoroutine("mEaterNormalPlay");
		} else if(OpenAni.openAniMusic == 1) {
			Play (instance.mEater [9], false, false);
		}
	}
	
	public static void SystemError()
	{
		if(instance == null || instance.error == null || (!on))
		{
			return;
		}
		Play(instance.error, false, false);
	}
    
	private void StopClick ()
	{
		// Removes each child whose clip name equals any mountain's click sound, leaving other
		// sounds playing.
		foreach (Transform child in instance.transform) {
			foreach (MountainInfo info in Factory.mountains.Values) {
				if (child.GetComponent<AudioSource> ().clip.name.Equals (info.clickSound)) {
					Destroy (child.gameObject);
				}
			}
		}
	}

	public static void Stop()
	{
		currSoundType = SoundType.None;
		foreach(Transform child in instance.transform)
		{
            // Stop(false) destroys each child at once instead of fading.
            child.GetComponent<SoundPlayCtr>().Stop(false);
        }
	}

	public static void Play(AudioClip ac, bool bLoop, bool bFade)
	{
		GameObject go = new GameObject(ac.name);
		go.transform.parent = instance.transform;
		AudioSource au = go.AddComponent<AudioSource>();
		SoundPlayCtr sp = go.AddComponent<SoundPlayCtr> ();
		au.clip = ac;
		// Tracks played with bLoop start at SOUND_MAX, one-shots at full volume, and mountain
		// click sounds are then lowered to 0.5.
		if (bLoop) {
			au.volume = SoundPlay.SOUND_MAX;
		} else {
			au.volume = 1f;
		}
		au.minDistance = 1000;
		au.maxDistance = 1000;
		au.time = 0;
		// Looping is not done by the AudioSource; SoundPlayCtr restarts the clip itself when it
		// ends.
		au.loop = false;

		foreach (MountainInfo info in Factory.mountains.Values) {
			if (ac.name.Equals (info.clickSound)) {
				au.volume = 0.5f;
			}
		}
        sp.Play(bLoop, bFade);
        // The first background play ramps down to 0.1 and sets SoundPlay.turndown, so later
        // background plays start at 0.1 directly.
        if (ac.Equals(instance.common))
        {
            if (turndown)
            {
                au.volume = .1f;
            }else
            {
                sp.turndown();
            }
        }
		foreach (AudioClip audioClip in instance.movemoutain) {
			if (ac.Equals (audioClip)) {
				sp.turndown ();
			}
		}
	}

    public void DelayMoveMountain()
    {
		if (currSoundType != SoundType.Background || currSoundType != SoundType.movemoutain)
        {
            Play(instance.movemoutain[14], true, false);
        }
    }

	private System.Collections.IEnumerator DelayMoveMountain2()
	{
		yield return new WaitForSeconds(2);
		if(Operate.State == Operate.STATE.移山)
		{
			MoveMoutain();
		}
	}

    private System.Collections.IEnumerator DelayBackground()
    {
        // Clearing currSoundType lets Background pass its guard after the wait.
        currSoundType = SoundType.None;
		yield return new WaitForSeconds(2);

        //在停止声音的间隔里防止播放刚被停止的声音
        if (Operate.State != Operate.STATE.移山)
        {
			Background();
        }
    }
}
