/*
 * Runs a scripted alert popup driven by a click counter, with all handlers wired in Awake. Each of
 * the first five presses of testbtn grants a few coins and hides the alert box, and clicking
 * falseBaiji brings the box back. The desc text advances as testTimes grows. The sixth press takes
 * up to 40 coins, hides testbtn and relabels the close button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SystemAlert : MonoBehaviour {
    public Button testbtn;
    public Button closeBtn;
    public Button falseBaiji;
    public UILabel desc;
    public GameObject SystemAlertBox;
    public GameObject Coin;
    public int testTimes;
    string[] descContent ={
                        "警告！警告！由于您生育能力过强，导致系统内存溢出！",
                        "警告！警告！系统已发现你利用BUG刷金币，请立即停止，违者后者自负！",
                        "你这么贪心，你妈造吗？有种你再刷BUG试试？",
                        "野孩子你恶意刷BUG，罚款40金币，以示警告！顺便提醒一句：NO ZUO NO DIE！"
    };
    void Awake() {
        desc.text = descContent[0];
        testbtn.gameObject.transform.localPosition = new Vector3(50, -50, 0);
        testbtn.eClick += delegate(GameObject target) {
            testTimes++;

            if (testTimes < 6)
            {
                falseBaiji.gameObject.SetActive(true);
                CoinAni();
                // Random.Range with ints excludes the upper bound, so each press adds 5 to 19
                // coins.
                int addNum = UnityEngine.Random.Range(5, 20);
                Coin.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", addNum);
                Factory.Coin += (ulong)addNum;
            }
            // This check runs after the grant, so the fifth press both pays and changes the text.
            if (testTimes == 5)
            {
                desc.text = descContent[2];
            }
            if (testTimes == 6)
            {
                desc.text = descContent[3];
                // The balance (TotalCoin, Coin less what was spent) is unsigned, so a balance below
                // 40 is taken down to 0 rather than wrapped.
                Factory.Coin -= Math.Min(Factory.TotalCoin, 40);
                CoinAni();
                Coin.transform.FindChild("Label").GetComponent<UILabel>().text = "-40";
                testbtn.gameObject.SetActive(false);
                closeBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "亏大了";
                closeBtn.transform.localPosition = new Vector3(50, -50, 0);
            }
            else
            {
                // Every press other than the sixth hides the box, and falseBaiji's handler shows
                // it again.
                SystemAlertBox.SetActive(false);
            }
        };
        closeBtn.eClick += delegate(GameObject target)
        {
            gameObject.SetActive(false);
        };
        falseBaiji.eClick += delegate(GameObject target)
        {
            SoundPlay.SystemError();
            
            // After the fourth press, returning through falseBaiji changes the text, moves testbtn
            // to x = 0 and reveals the close button.
            if (testTimes == 4)
            {
                desc.text = descContent[1];
                testbtn.gameObject.transform.localPosition = new Vector3(0, -50, 0);
                closeBtn.gameObject.SetActive(true);
            }
            falseBaiji.gameObject.SetActive(false);
            SystemAlertBox.SetActive(true);
        };
    }

    IEnumerator delayHide()
    {
        yield return new WaitForSeconds(5);
        gameObject.SetActive(false);
    }
    void CoinAni()
    {
        Coin.SetActive(true);
        // Both tweens are reset to their start before being enabled, so the coin animation replays
        // on each call.
        Coin.GetComponent<TweenPosition>().ResetToBeginning();
        Coin.GetComponent<TweenAlpha>().ResetToBeginning();
        Coin.GetComponent<TweenPosition>().enabled = true;
        Coin.GetComponent<TweenAlpha>().enabled = true;
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
