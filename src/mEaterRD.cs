/*
 * Handles one reward item shown after the knock-out: a click plays a one-second rise and fade and
 * applies a reward chosen by the GameObject's name. When the fade ends, Rewardhide restores the
 * editor tween settings and deactivates the item. mEaster.showRD replays those restored tweens on
 * the next show, and once exactly ten items are inactive mEaster.isOnRewardShow is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class mEaterRD : MonoBehaviour {
    public Vector3 InitialFrom;
    public Vector3 InitialTo;
    private AnimationCurve m_Curve = new AnimationCurve();
    private AnimationCurve rd_Curve;
    private Keyframe[] keyframes = new Keyframe[2];
    float durationTime;
    void Awake()
    {
        keyframes[0] = new Keyframe(0f, 0f);
        keyframes[1] = new Keyframe(1f, 1f);
        // Duration and curve are captured before any click replaces them, so Rewardhide can put
        // them back.
        durationTime = GetComponent<TweenPosition>().duration;
        // Linear 0-to-1 curve used for the rise.
        rd_Curve = new AnimationCurve(keyframes);
        m_Curve = GetComponent<TweenPosition>().animationCurve;
    }
	void Start () {

        GetComponent<Button>().eClick += delegate(GameObject target)
        {
            // Ignores clicks while the entrance or a previous rise is still playing, so each
            // appearance pays out once.
            if (GetComponent<TweenPosition>().enabled || GetComponent<TweenAlpha>().enabled)
                return;
            AnimationReward();
            if (gameObject.name.Equals("RewardSkill"))//技能增加  交换skillCoolDown
            {
                RandomSkillClear();
            }
            else if(gameObject.name.Equals("mountainRD"))//银币
            {
                Mountain.instance.getReward();
            }
            else//铜币
            {
                transform.FindChild("Label").gameObject.SetActive(true);
                // Integer Random.Range excludes 10, so this grants 1 to 9 coins.
                int coins = Random.Range(1, 10);
                transform.FindChild("Label").GetComponent<UILabel>().text = string.Format("X{0}", coins);
                Factory.Coin += (ulong)coins;
            }
        };
	}

    void AnimationReward()
    {
        GetComponent<TweenAlpha>().duration = 1;
        GetComponent<TweenAlpha>().PlayForward();
        GetComponent<TweenAlpha>().ResetToBeginning();
        Vector3 from = transform.localPosition;
        // The item rises 100 units over 1 s alongside the fade.
        Vector3 to = transform.localPosition + new Vector3(0, 100, 0);
        GetComponent<TweenPosition>().animationCurve = rd_Curve;
        GetComponent<TweenPosition>().from = from;
        GetComponent<TweenPosition>().to = to;
        GetComponent<TweenPosition>().duration = 1;
        GetComponent<TweenPosition>().ResetToBeginning();
        GetComponent<TweenPosition>().enabled = true;
        // Added on every click; showRD clears onFinished before the next show, so only one
        // Rewardhide fires.
        GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate(Rewardhide));
    }

    void Rewardhide()
    {
        if (!gameObject.name.Equals("RewardSkill"))
        {
            transform.FindChild("Label").gameObject.SetActive(false);
        }
        GetComponent<TweenPosition>().from = InitialFrom;
        GetComponent<TweenPosition>().to = InitialTo;
        GetComponent<TweenPosition>().duration =  durationTime;
        GetComponent<TweenPosition>().animationCurve = m_Curve ;
        // Alpha returns to 1 so the item is visible when showRD reactivates it.
        GetComponent<UISprite>().alpha = 1;
        gameObject.SetActive(false);
        checkAllInactive();
    }

    void checkAllInactive()
    {
        int inactiveCount = 0;
        foreach (GameObject go in mEaster.instance.mEaterRd)
        {
            if (!go.activeSelf)
            {
                inactiveCount++;
            }
        }
        // The flag clears only when exactly ten reward objects are inactive.
        if (inactiveCount == 10)
        {
            mEaster.isOnRewardShow = false;
        }
    }

    private void RandomSkillClear()
    {
        List<MoutainSkillCtr> cooling = new List<MoutainSkillCtr>();
        foreach (Button b in MountainCtr.instance.skill)
        {
            if (b.GetComponent<MoutainSkillCtr>().isCoolDown)
            {
                cooling.Add(b.GetComponent<MoutainSkillCtr>());
            }
        }
        // With no skill cooling down nothing happens; with one, that one is cleared; otherwise two
        // different ones are.
        if (cooling.Count < 1)
            return;
        if (cooling.Count < 2)
        {
            cooling[0].ClearMask();
        }
        else
        {
            List<int> indices = new List<int>();
            for(int i = 0; i < cooling.Count; i+=1)
            {
                indices.Add(i);
            }
            // The int Random.Range upper bound is exclusive, e.g. with 3 skills pick1 is 0, 1 or 2.
            int pick1 = Random.Range(0, indices.Count);
            int first = indices[pick1];
            // indices holds distinct values 0 to n-1, so removing this value drops pick1's entry
            // and second always differs from first: with 3 cooling and pick1 = 1, indices becomes
            // {0, 2}.
            indices.Remove(indices[pick1]);
            int pick2 = Random.Range(0, indices.Count);
            int second = indices[pick2];
            cooling[first].ClearMask(); 
            cooling[second].ClearMask();
        }
    }

}
