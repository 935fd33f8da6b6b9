/*
 * Click relay for NGUI objects. NGUI sends OnClick and OnDoubleClick to objects with colliders,
 * hence the required BoxCollider.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class Button : MonoBehaviour 
{
	public event ClickCallback eClick;							//点击触发事件
	public event ClickCallback eDClick;							//双击触发事件


	/// <summary>
	/// The sound plays only after subscribers run. The mountain object stays silent while its
	/// previous mountain is unpassed.
	/// </summary>
	void OnClick()
	{
		if( eClick != null )
        {
            eClick(gameObject);
            if (name.Equals("mountain"))
            {
                SoundPlay.clickType = SoundPlay.SoundType.click;
                if (Mountain.instance.info.GetPre() != null && Mountain.instance.info.GetPre().passed == false)
                    return;
            }
            else
                SoundPlay.clickType = SoundPlay.SoundType.None;
            SoundPlay.Click();
        }
	}

	void OnDoubleClick()
	{
		if( eDClick != null )
			eDClick( gameObject );

	}
}
