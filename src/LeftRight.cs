/*
 * Pins l to the left edge and r to the right edge of a Util.Width-wide area, inset by sep, keeping
 * their y and z. It runs on Awake, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LeftRight : MonoBehaviour {

	public UnityEngine.Transform l;
	public UnityEngine.Transform r;
	public int sep = 20;
	void Awake()
	{
		SetPos();
	}
	
	public void SetPos()
	{
		if(l != null)
		{
			l.localPosition = new Vector3(-Util.Width/2+sep, l.localPosition.y, l.localPosition.z);
		}
		if(r != null)
		{
			r.localPosition = new Vector3(Util.Width/2-sep, r.localPosition.y, r.localPosition.z);
		}
	}
}
