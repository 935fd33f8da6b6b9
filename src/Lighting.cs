/*
 * Shows the Toy count on a button that forwards clicks to Toy.OnClick; the static Redraw refreshes
 * the label through the last instance that ran Awake.
 */
using UnityEngine;

public class Lighting : MonoBehaviour {
    private static Lighting instance;

    public UILabel amountLabel;
    void Awake() {
        instance = this;
        GetComponent<Button>().eClick += delegate(GameObject target)
       {
           Toy.OnClick();
       };
    }

    void OnEnable() {
        Redraw();
    }

    public static void Redraw()
    {
        if (instance == null)
            return;
        instance.amountLabel.text = "X" + Toy.count;
    }
}
