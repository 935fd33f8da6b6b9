/*
 * Shows a floating number popup that rises and fades above a transform. Play and mPlay each check
 * a different Operate.State value, instantiate the "Hp" prefab under the given root and assign Hp.
 * The Hp setter sets the label text and color, then starts Ani. Ani tweens the popup upward by len
 * while fading it in, waits 0.2 seconds, fades it out and destroys it.
 */
using UnityEngine;
using System.Collections;

public class HpCtr : MonoBehaviour {

	public int len
	{
		get
		{
			// Rise distance in local units: 50 in the 游戏 state and 100 in any other state.
			return Operate.State == Operate.STATE.游戏? 50:100;
		}
	}
	public long Hp
	{
		set
		{
			// Zero and positive values get an explicit plus sign in white, so 25 shows "+25".
			// Negative values already carry their minus sign and show in red.
			if(value >= 0.0f)
			{
				GetComponent<UILabel>().text = "+"+value;
				GetComponent<UILabel>().color = Color.white;
			}
			else
			{
				GetComponent<UILabel>().text = string.Empty+ value;
				GetComponent<UILabel>().color = Color.red;
			}
			StartCoroutine(Ani());
		}
	}

	private IEnumerator Ani()
	{
		Vector3 start = transform.localPosition;
		Vector3 end = new Vector3(start.x, start.y + len, start.z);
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.from = start;
		tp.to = end;
		tp.PlayForward();

		TweenAlpha ta = GetComponent<TweenAlpha>();
		ta.ResetToBeginning();
		ta.PlayForward();
		// NGUI tweens disable themselves when they finish, so polling enabled waits until the
		// fade-in is done.
		while(ta.enabled)
		{
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);

		ta.PlayReverse();
		while(ta.enabled)
		{
			yield return null;
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Play only runs in the 游戏 state and mPlay only in 移山. In any other state, no popup is
	/// created.
	/// </summary>
	public static void Play(Transform root, long hp)
	{
		if(Operate.State != Operate.STATE.游戏)
			return;
		GameObject popup = Util.InstantiateLayer(Resources.Load("Hp", typeof(GameObject))as GameObject,root);
		popup.GetComponent<HpCtr>().Hp = hp;
		// A mirrored root (x scale -1) would also flip the text, so the popup's own x scale is set
		// to -1 to cancel it out.
		if(root.localScale.x == -1.0f)
		{
			popup.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		}
	}

	public static void mPlay(Transform root, long hp)
	{
		if(Operate.State != Operate.STATE.移山)
			return;
		GameObject popup = Util.InstantiateLayer(Resources.Load("Hp", typeof(GameObject))as GameObject,root);
		popup.GetComponent<HpCtr>().Hp = hp;
		if(root.localScale.x == -1.0f)
		{
			popup.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		}
	}

	void OnDisable()
	{
		// Any disable, including a parent being hidden, removes the popup instead of letting it
		// resume later.
		if(this != null)
			Destroy(gameObject);
	}
}
