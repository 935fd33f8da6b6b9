/*
 * Refreshes the title labels ten times a second with the total, the current speed and a percentage
 * derived from that speed. It also moves the tutorial between WAIT_100SON and CLICK_ADD2 as the
 * total crosses 100. The coroutine started in Start loops indefinitely.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class TitleInfo : MonoBehaviour {
    public UILabel total;
    public UILabel speed;

	void Start () {
        StartCoroutine(Redraw());
	}
    IEnumerator Redraw()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            total.text = string.Format(TxtReader.LocalString("titleinfo_total_son"), Util.StrNumber(Factory.Total));
            speed.text = string.Format(TxtReader.LocalString("titleinfo_current_speed"), Util.StrNumber(Factory.CurrSpeed), CalcWinner());
            // Reaching 100 while in the 游戏 state springs the scroll view under top/relate/内容 to y
            // = 50 and advances the step. Dropping back below 100 reverts the step, so it follows
            // the total in both directions.
            if (Factory.Total >= 100 && NewBie.step == NewBieStep.WAIT_100SON && Operate.State == Operate.STATE.游戏)
            {
                SpringPanel.Begin(transform.parent.FindChild("top").Find("relate").Find("内容").GetComponent<UIScrollView>().gameObject, new Vector3(0, 50, 0), 5);
                NewBie.step = NewBieStep.CLICK_ADD2;
            }
            else if (Factory.Total < 100 && NewBie.step == NewBieStep.CLICK_ADD2)
            {
                NewBie.step = NewBieStep.WAIT_100SON;
            }
        }
    }

    int CalcWinner()
    {
        double speed = 0;
        speed = Factory.CurrSpeed;
        // While skill 1003 is in use, its skillValue is divided out of the speed before the
        // percentage is ranked.
        if (Factory.mountSkills[1003].onUse == true)
        {
            speed = speed / Factory.mountSkills[1003].skillValue;
        }
        return CalcWinner2(speed);
    }

    /// <summary>
    /// Piecewise linear map from speed to a percentage. Each band starts where the previous one
    /// ends: 1,000,000 gives 20 and 10,000,000 gives 30. Speeds of 10^12 or more give 99, where the
    /// last band ends.
    /// </summary>
    int CalcWinner2(double speed)
    {
        double percent = 0;
        if (speed < 1000 * 1000)
        {//100W
            // Below 1,000,000 the rate is one percent per 50,000, floored at 1: 25,000 gives 1 and
            // 500,000 gives 10.
            percent = speed / 50000;
            percent = percent < 1 ? 1 : percent;
        }
        else if (speed < 10 * 1000 * 1000)
        {
            // This band joins the first one at 20; for example 1,450,000 gives 20.5, which is
            // truncated to 20 on return.
            percent = 20 + (speed - 1000 * 1000) / 900000.0f;
        }
        else if (speed < 100 * 1000 * 1000)
        {
            percent = 30 + (speed - 10000 * 1000) / 6000000.0f;
        }
        else if (speed < 1000 * 1 * 1000 * 1000)
        {
            percent = 45 + (speed - 100 * 1000 * 1000) / 90000000.0f;
        }
        else if (speed < 10L * 1000 * 1000 * 1000)
        {
            percent = 55 + (speed - 1 * 1000 * 1000 * 1000) / 600000000.0;
        }
        else if (speed < 5L * 10000 * 1000 * 1000)
        {
            percent = 70 + (speed - 10L * 1000 * 1000 * 1000) / 4000000000.0;
        }
        else if (speed < 10L * 10000 * 1000 * 1000)
        {
            percent = 80 + (speed - 50L * 1000 * 1000 * 1000) / (50000000000.0 / 15.0);
        }
        else if (speed < 1000L * 1000 * 1000 * 1000)
        {
            percent = 95 + (speed - 100L * 1000 * 1000 * 1000) / 225000000000.0;
        }
        else
        {
            percent = 99;
        }

        return (int)percent;
    }
}
