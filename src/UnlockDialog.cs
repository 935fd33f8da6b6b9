/*
 * Runs a single-instance unlock popup. Awake registers and hides it, and Show fills the labels and
 * stores the callback. The unlock button runs the callback that Show stored last, without hiding
 * the dialog.
 */
using UnityEngine;

public class UnlockDialog : MonoBehaviour {

    private static UnlockDialog instance;

    public UILabel titleLabel;
    public UILabel clueLabel;
    public Button unlock;

    OnBuyCallback cb;

    void Awake()
    {
        instance = this;
        Hide();

        unlock.eClick += delegate(GameObject target)
        {
            if (cb != null)
                cb();
        };
    }

    public static void Hide()
    {
        if (instance != null)
            instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing until an instance has run Awake.
    /// </summary>
    public static void Show(string title, string clue, OnBuyCallback cb)
    {
        if (instance == null)
            return;

        instance.titleLabel.text = title;
        instance.clueLabel.text = clue;
        instance.cb = cb;
        instance.gameObject.SetActive(true);
    }
}
