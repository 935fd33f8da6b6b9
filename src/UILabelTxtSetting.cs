/*
 * Replaces the text of the UILabel on the same object once, in Start, with a localized string from
 * TxtReader.res. The label keeps its own text when no entry matches.
 */
using UnityEngine;

public class UILabelTxtSetting : MonoBehaviour {

    public string lngId = string.Empty;
	
	void Start () 
	{
        UILabel mLabel = gameObject.GetComponent<UILabel>();    //完成获取信息的组件
        if (mLabel != null)
        {
            mLabel.text = FindLng(lngId, mLabel.text);
        }
    }
    /// <summary>
    /// 首先用预设的ID查寻字典数据，
    /// 如果没有找到就用需要查询的文字检索字典，以获取本地化语言
    /// </summary>
    /// <param name="id">ID</param>
    /// <param name="srcTxt">需要查询的文字</param>
    public string FindLng(string id,string srcTxt)
    {
        // An empty lngId skips the id lookup, so the label's current text is tried as a key next.
        if (TxtReader.res != null && !string.IsNullOrEmpty(id))
        {
            if (TxtReader.res.ContainsKey(id)){
                return TxtReader.res[id];	//返回本地化文本
            }
        }
        if (TxtReader.res != null)
        {
            if (TxtReader.res.ContainsKey(srcTxt)){
                return TxtReader.res[srcTxt];
            }
        }
        return srcTxt;
    }
	void Update () {
	
	}
}
