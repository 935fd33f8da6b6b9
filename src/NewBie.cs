/*
 * Tracks tutorial progress on two tracks, step and step_notify, and shows each guide arrow whose
 * step matches. Each track is written to PlayerPrefs and saved as soon as it is set. The arrows
 * owned by this component are always redrawn; the static arrows are assigned by other code and are
 * skipped while null.
 */
using UnityEngine;

public class NewBie : MonoBehaviour {

	public static GameObject arraw1;
    public static GameObject arraw4;
    public static GameObject arraw5;
    public static GameObject arrawSkill;
    public static GameObject arrawSkillU;
    public static GameObject arrawCell;
    public static GameObject arrawHouse;

	private static NewBieStep _step;
	public static NewBieStep step {
		get { return _step; }
		set { 
			_step = value; 
            // Saving at once keeps the step even if the game stops without a normal quit.
            PlayerPrefs.SetInt("newbie", (int)step);
            PlayerPrefs.Save();
		    Redraw ();
		}
	}

    private static NewBieStep _step_notify = NewBieStep.END;
    public static NewBieStep step_notify
    {
        get { return _step_notify; }
        set
        {
            _step_notify = value;
            PlayerPrefs.SetInt("newbie_notify", (int)step_notify);
            PlayerPrefs.Save();
            Redraw();
        }
    }
    public UIScrollView scroll;
	public GameObject arraw0;
	public GameObject arraw2;
	public GameObject arraw2_label;
	public GameObject arraw3;
	public GameObject arrawM;
	public GameObject arrawMB;

	private static NewBie instance;

	void Awake()
	{
		// instance must be set before the steps, because each setter calls Redraw, which reads the
		// arrows through instance.
		instance = this;
        // A fresh install starts at CLICK_HOUSE, and the notify track starts at END.
        step = (NewBieStep)PlayerPrefs.GetInt("newbie", (int)NewBieStep.CLICK_HOUSE); 
        step_notify = (NewBieStep)PlayerPrefs.GetInt("newbie_notify", (int)NewBieStep.END);
	}

	// Use this for initialization
	void Start () {
	    Redraw();
	}
	
	public static void Redraw(){
        instance.arraw0.SetActive(NewBie.step == NewBieStep.CLICK_HOUSE);
		if (arraw1 != null)
		    arraw1.SetActive(NewBie.step == NewBieStep.CLICK_ADD);
        if (arraw5 != null)
            arraw5.SetActive(NewBie.step == NewBieStep.CLICK_ADD2);
        // arraw2 appears only in the 游戏 operate state, and its label follows whether arraw2 ended
        // up visible.
        instance.arraw2.SetActive(NewBie.step == NewBieStep.CLICK_FUCK && Operate.State == Operate.STATE.游戏);
		instance.arraw2_label.SetActive(instance.arraw2.activeInHierarchy);
		// This one arrow serves five store steps drawn from both tracks.
		instance.arraw3.SetActive(NewBie.step == NewBieStep.CLICK_STORE 
           || NewBie.step_notify == NewBieStep.CLICK_STORE1 
           || NewBie.step == NewBieStep.CLICK_STORE2
           || NewBie.step == NewBieStep.CLICK_STORE3
           || NewBie.step_notify == NewBieStep.CLICK_STORE4);
		instance.arrawM.SetActive(NewBie.step == NewBieStep.CLICK_MOUNTAIN);
		instance.arrawMB.SetActive(NewBie.step == NewBieStep.CLICK_ATTMOUNTAIN);
		if (arraw4 != null)
		{
		    arraw4.SetActive(NewBie.step == NewBieStep.CLICK_ITEM);
            if (arraw4.activeInHierarchy)
            {
                // Showing the item arrow springs the scroll view to (0, 50, 0) at strength 5.
                SpringPanel.Begin(instance.scroll.gameObject, new Vector3(0, 50, 0), 5);
            }
		}
        if (arrawCell != null)
        {
            arrawCell.SetActive(NewBie.step_notify == NewBieStep.CLICK_CELL);
        }
        if (arrawSkill != null)
        {
            arrawSkill.SetActive(NewBie.step == NewBieStep.CLICK_SKILL);
        }
        if (arrawSkillU != null)
        {
            arrawSkillU.SetActive(NewBie.step == NewBieStep.CLICK_USESKILL);
        }
        if (arrawHouse != null)
        {
            arrawHouse.SetActive(NewBie.step_notify == NewBieStep.CLICK_ITEM2);
        }
	}
}
