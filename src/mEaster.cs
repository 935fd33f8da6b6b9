/*
 * Drives one enemy sprite during the 移山 state: a start button puts it on screen, it wanders inside
 * a fixed area by retargeting easterRoot's TweenPosition, and each click on it while the time
 * limit shows calls MountainCtr.OnMoutain. Coroutines started by name (Appear, move, kill) carry
 * the motion and frame animation and are stopped by name, so they must keep being started with the
 * string overload of StartCoroutine. Static fields share state with other scripts: visiual gates
 * drawing, type picks the next alert text, and isOnRewardShow stays true from showRD until
 * mEaterRD finds the rewards hidden again. Disappear runs the knock-out sequence, which ends by
 * revealing the reward objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects a UISprite, Button, BoxCollider, TweenColor, TweenAlpha, TweenScale and TweenRotation on
/// the same GameObject, a sibling named HProot under the parent, and a TweenPosition on easterRoot.
/// </summary>
public class mEaster : MonoBehaviour {

    public GameObject easterRoot;

    /// <summary>
    /// Units per second, set on each start as 100 plus 75 per ten levels; Appear divides a move's
    /// distance by it to get the tween duration.
    /// </summary>
    private float speed;

    /// <summary>
    /// True from a start click until Disappear2 finishes; Update copies it into sprite.enabled, and
    /// AlertHideIE and kill read it.
    /// </summary>
    public static bool visiual;

    /// <summary>
    /// Set by showRD and cleared by mEaterRD once exactly ten reward objects are inactive.
    /// </summary>
    public static bool isOnRewardShow;

    public enum AlertType
    {
        NONE,
        NORMAL,
        SUCCEED,
        FAIL,
        OPENANI
    }

    private DIR dir = DIR.左;

    public static mEaster instance;

    #region 绑定UI
    public UIProgressBar HP;
    public UILabel HPcount;
    public GameObject arraw;
    public UILabel say;
    public string[] sayContent;
    public UISprite sprite;
    public Button startBtn;
    public UILabel alert;
    /// <summary>
    /// Consumed by AlertShow, which resets it to NONE; any value other than NORMAL or SUCCEED shows
    /// the time-over text.
    /// </summary>
    public static AlertType type = AlertType.NORMAL;
    /// <summary>
    /// Two frames per group of ten levels: group x uses indices 2x and 2x+1, so level 15 needs
    /// entries 2 and 3.
    /// </summary>
    public List<string> EasterSprite =new List<string>();
    /// <summary>
    /// Same two-frames-per-ten-levels layout as EasterSprite, used while kill runs.
    /// </summary>
    public List<string> KillSprite = new List<string>();
    /// <summary>
    /// Parked at the same point that Disappear2 flies the enemy toward.
    /// </summary>
    public GameObject star;
    /// <summary>
    /// Reward objects revealed by showRD; mEaterRD counts how many are inactive to end the reward
    /// show.
    /// </summary>
    public List<GameObject> mEaterRd = new List<GameObject>();
    #endregion

    private void Awake()
    {
        // Disappear and mEaterRD reach this component through instance, so Awake must run before
        // their calls.
        instance = this;
        sprite = GetComponent<UISprite>();
        star.transform.localPosition = new Vector3(Util.Width / 2 - 20, 300, 0);
        alert.enabled = false;
        // Every finished alert fade hides the alert one second later and may restart the
        // countdown.
        alert.GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(AlertHide));
    }

    private void AlertHide()
    {
        StartCoroutine(AlertHideIE());
    }

    private IEnumerator AlertHideIE()
    {
        yield return new WaitForSeconds(1f);
        alert.enabled = false;
        // The countdown resumes only while the enemy is shown and the mountain is not yet passed.
        if (visiual && !Mountain.instance.info.passed)
        {
            MountainCtr.instance.TimeLimit.gameObject.SetActive(true);
            MountainCtr.instance.StartCoroutine("calculateTime");
        }
    }

    public void AlertShow()
    {
        SoundPlay.mEaterMusic();
        string msg = string.Empty;
        if(type == AlertType.NORMAL)
        {
            // Rounds count in tens of levels: level 6 gives ROUND 1, level 11 gives ROUND 2.
            int round = (Mountain.instance.info.level / 10) + 1;
            msg = string.Format("ROUND {0}\n  READY", round);
        }else if(type == AlertType.SUCCEED){
            msg = string.Format("K.O！！");
        }
        else
        {
            msg = string.Format("TIME OVER！！");
        }
        // Because type goes back to NONE, a later call that does not set type first shows TIME
        // OVER.
        type = AlertType.NONE;
        alert.text = msg;
        alert.enabled = true;
        MountainCtr.instance.StartTween(alert.gameObject);
    }

    private void ResetColor()
    {
        sprite.color = Color.white;
    }

    void Start()
    {
        sprite.enabled = false;
        GetComponent<Button>().eClick += delegate(GameObject target)
        {
            // Clicks on the enemy count only while the countdown is visible.
            if (!MountainCtr.instance.TimeLimit.gameObject.activeSelf)
                return;
            // The flash restarts only when idle, and its callbacks are cleared before adding
            // ResetColor so it is registered once; OnMoutain still runs on every click.
            if (!GetComponent<TweenColor>().enabled)
            {
                GetComponent<TweenColor>().onFinished.Clear();
                GetComponent<TweenColor>().AddOnFinished(new EventDelegate( ResetColor ));
                GetComponent<TweenColor>().ResetToBeginning();
                GetComponent<TweenColor>().enabled = true;
            }
            MountainCtr.instance.OnMoutain();
        };
        startBtn.eClick += delegate(GameObject target)
        {
            if (Mountain.instance.zhisouArraw.gameObject.activeSelf)
                return;                 
            type = AlertType.NORMAL;
            AlertShow();
            // Stops every coroutine on this component, including an Appear, move or kill loop left
            // from an earlier run, before starting a new one.
            StopAllCoroutines();

			if( Mountain.instance.info.level == 6 )
			{
				StartCoroutine( sayOnce() );
			}

            easterRoot.transform.localPosition = Vector3.zero;
            visiual = true;
            // Example: level 12 gives x = 1, speed 175 and rest frame EasterSprite[2].
            int x = Mountain.instance.info.level / 10;
            speed = 100 + 75 * x;
            sprite.spriteName = EasterSprite[ 2 * x ];
            sprite.enabled = true;
            // Started by name so Disappear2 can end it with StopCoroutine("Appear").
            StartCoroutine("Appear");
            startBtn.gameObject.SetActive(false);
        };
    }

    private IEnumerator sayOnce()
    {
        say.text = "我智叟又回来啦！";
        say.transform.parent.gameObject.SetActive( true );
        yield return new WaitForSeconds( 2 );
        say.transform.parent.gameObject.SetActive( false );
    }

    /// <summary>
    /// Alternates the group's two walking frames every 0.1 s and never exits by itself; Appear and
    /// Disappear2 stop it by name.
    /// </summary>
    private IEnumerator move()
    {
        int x = Mountain.instance.info.level / 10; 
        string[] frames = new string[] { EasterSprite[x * 2], EasterSprite[x * 2 + 1] };
        while (true)
        {
            foreach (string frame in frames)
            {
                sprite.spriteName = frame;
                sprite.MakePixelPerfect();
                // Only level 11 is shrunk to 0.85, reapplied after each frame change.
                if (Mountain.instance.info.level == 11)
                {
                    sprite.transform.localScale = new Vector3(.85f, .85f, 0);
                }
                yield return new WaitForSeconds(.1f);               
            }
        }
    }

    private IEnumerator kill()
    {
        // Integer Random.Range excludes 10, so this is a one-in-ten chance of a taunt.
        if (Random.Range(0, 10) == 1 && visiual)
        {
            StartCoroutine(Say());
        }
        int x = Mountain.instance.info.level / 10; 
        string[] frames = new string[] { KillSprite[x * 2], KillSprite[x * 2 + 1] };
        while (true)
        {
            foreach (string frame in frames)
            {
                // Once HP reaches zero the inner loop breaks, and the check after it ends the
                // outer loop as well.
                if (HP.value == 0f)
                {
                    break;
                }
                sprite.spriteName = frame;
                sprite.MakePixelPerfect();
                if (Mountain.instance.info.level == 11)
                {
                    sprite.transform.localScale = new Vector3(.85f, .85f, 0);
                }
                yield return new WaitForSeconds(.75f);
            }
            if (HP.value == 0f)
                break;
        }
    }

    /// <summary>
    /// Freezes the enemy on its rest frame, clears the HP display, flies it to the star point while
    /// shrinking and spinning, pops the star, then marks the knock-out and reveals the rewards.
    /// </summary>
    private IEnumerator Disappear2()
    {
        StopCoroutine("Appear");
        StopCoroutine("move");
        StopCoroutine("kill");
        StopCoroutine("say");
        ReSetHProot();
        transform.parent.FindChild("HProot").gameObject.SetActive(false);
        sprite.spriteName = EasterSprite[Mountain.instance.info.level / 10 * 2];
		sprite.MakePixelPerfect();
        yield return new WaitForSeconds(.2f);
        TweenPosition tp = easterRoot.GetComponent<TweenPosition>();
        Vector3 now = easterRoot.transform.localPosition;
        tp.from = now;
        tp.to = new Vector3(Util.Width/2-20, 300, 0);
        tp.duration = 1;
        tp.ResetToBeginning();
        tp.PlayForward();
        TweenScale ts = GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.to = Vector3.zero;
        ts.duration = 1;
        ts.PlayForward();
        TweenRotation tr = GetComponent<TweenRotation>();
        tr.ResetToBeginning();
        tr.PlayForward();
        // Both tweens disable themselves when done; waiting on either keeps the spin running until
        // position and scale have both finished.
        while (ts.enabled || tp.enabled)
        {
            yield return null;
        }
        tr.enabled = false;
        // Identity rotation undoes the angle left by the stopped spin.
        transform.localRotation = new Quaternion(0, 0, 0, 1);
        visiual = false;
        star.SetActive(true);
        star.GetComponent<TweenScale>().enabled = true;
        while (star.GetComponent<TweenScale>().enabled)
        {
            yield return null;
        }
        star.GetComponent<TweenScale>().ResetToBeginning();
        star.SetActive(false);
        // From here on Update keeps the sprite hidden.
        Mountain.instance.info.isKiller_KO = true;
        StartCoroutine(showRD());
    }

    private IEnumerator showRD()
    {
        isOnRewardShow = true;
        foreach(GameObject go in mEaterRd)
        {
            // Drops the Rewardhide callbacks that mEaterRD.AnimationReward added during the last
            // show, so they do not pile up.
            go.GetComponent<TweenAlpha>().onFinished.Clear();
            go.SetActive(true);
            go.GetComponent<TweenPosition>().ResetToBeginning();
            go.GetComponent<TweenPosition>().enabled = true;
            go.GetComponent<TweenAlpha>().PlayReverse();
        }
        yield return null;
    }

    /// <summary>
    /// Runs the knock-out sequence as a coroutine of the component set in Awake.
    /// </summary>
    public static void Disappear()
    {
        instance.StartCoroutine("Disappear2");
    }


    void OnDisable()
    {
        sprite.enabled = false;       
        // Disabling mid-fight, while isZhisou is set and the mountain is not passed, zeroes
        // currAttackHP.
        if (Mountain.instance.isZhisou && !Mountain.instance.info.passed)
        {
            Mountain.instance.info.currAttackHP = 0;
        }
        say.transform.parent.gameObject.SetActive(false);
        alert.enabled = false;
    }

    private IEnumerator Say()
    {
        // Integer Random.Range excludes the upper bound, so any index is valid, but sayContent
        // needs at least one entry.
        say.text = sayContent[Random.Range(0, sayContent.Length)];
        say.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        say.transform.parent.gameObject.SetActive(false);
    }

    private IEnumerator Appear()
    {		
		sprite.MakePixelPerfect();
        if (Mountain.instance.info.level == 11)
        {
            sprite.transform.localScale = new Vector3(.85f, .85f, 0);
        }
        TweenAlpha ta = GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.PlayForward();
        // Waits for the fade-in tween to disable itself before wandering starts.
        while (ta.enabled)
        {
            yield return null;
        }
        while (true)
        {
            // The wander loop ends only when isZhisou turns false or the coroutine is stopped.
            if (!Mountain.instance.isZhisou)
                break;
            // About one pass in ten plays the kill frames for 1.5 s, two 0.75 s frames, before the
            // next move.
            if (Random.Range(0f, 1f) > .9f)
            {
                StartCoroutine("kill");
                yield return new WaitForSeconds(1.5f);
                StopCoroutine("kill");
            }
            yield return new WaitForSeconds(Random.Range(.1f, .2f));
            float k = 0.5185185f;//换算系数
            // y2 lies between two lines chosen by x2, so targets fill a four-sided area: at x2 =
            // -85 the range collapses to 50, at x2 = 50 both branches give -20 to 120, and at x2 =
            // 175 it is about 44.8 to 55.2.
            float x2 = Random.Range(-85f, 175f);//对应3条直线
            float y2 = x2 <= 50 ? Random.Range(-k * x2 + 5.9259257f, k * x2 + 94.07407f) : Random.Range(k * x2 - 45.925926f, -k * x2 + 145.92592f);//上边斜线 下边斜线
            TweenPosition tp = easterRoot.GetComponent<TweenPosition>();
            Vector3 now = easterRoot.transform.localPosition;
            Vector3 to = new Vector3(x2, y2, 0);
            tp.from = now;
            tp.to = to;
            // Keeps speed constant: a 150-unit move at speed 100 takes 1.5 s.
            tp.duration = Vector3.Distance(now, to) / speed;
            tp.ResetToBeginning();
            tp.PlayForward();
            // Facing is chosen from the target before the move starts.
            SetDir(tp.to);
            StartCoroutine("move");
            while (tp.enabled)
            {
                yield return null;
            }
            // Back to the rest frame until the next move.
            StopCoroutine("move");
            int x = Mountain.instance.info.level / 10;
            sprite.spriteName = EasterSprite[x * 2];
            sprite.MakePixelPerfect();
            if (Mountain.instance.info.level == 11)
            {
                sprite.transform.localScale = new Vector3(.85f, .85f, 0);
            }
        }
    }

    void Update()
    {
        // Hidden outside the 移山 state, while isZhisou is false, and after the knock-out.
        if (Operate.State != Operate.STATE.移山 || !Mountain.instance.isZhisou || (Mountain.instance.isZhisou && Mountain.instance.info.isKiller_KO))
        {
            sprite.enabled = false;
            return;
        }
        // Shown but not yet started: HProot and the start button appear, and the sprite stays off
        // until the start click enables it.
        if (visiual && !sprite.enabled && !Mountain.instance.info.passed)
        {
            transform.parent.FindChild("HProot").gameObject.SetActive(true);
            startBtn.gameObject.SetActive(true);            
        }
        else
            sprite.enabled = visiual;
        // Resized every frame so the click area matches the sprite's current size.
        GetComponent<BoxCollider>().size = new Vector3(sprite.width, sprite.height, 0);   
    }

    /// <summary>
    /// Faces right with x scale 1 when the target x is greater than this object's own local x,
    /// otherwise mirrors with x scale -1.
    /// </summary>
    private void SetDir(Vector3 to)
    {
        Vector3 now = transform.localPosition;
        if (to.x > now.x)
        {
            dir = DIR.右;
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            dir = DIR.左;
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    void ReSetHProot()
    {
        // Destroy takes effect at the end of the frame, so iterating the children while destroying
        // them still visits each one.
        Transform hpRoot = transform.parent.FindChild("HProot");
        foreach(Transform child in hpRoot)
        {
            Destroy(child.gameObject);
        }
    }

}
