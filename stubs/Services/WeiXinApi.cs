// Stand-in for the WeChat bridge: no WeChat here, so ShareLink logs what it would share and answers through
// wechatApiResult with "0" (success), as WeChat's return does; GoTo logs that WeChat would open.
using UnityEngine;

public static class WeiXinApi
{
    public delegate void WechatApiResult(string result);

    public static string shareURL = "http://weixin.example/share";
    public static event WechatApiResult wechatApiResult;

    public static void ShareLink(bool timeline, string url, string title, string desc, byte[] png)
    {
        Debug.Log(string.Format("WeiXinApi.ShareLink timeline={0} url={1} title={2} desc={3} image={4} bytes", timeline, url, title, desc, png != null ? png.Length : 0));
        if (wechatApiResult != null)
        {
            wechatApiResult("0");
        }
    }

    public static void GoTo()
    {
        Debug.Log("WeiXinApi.GoTo: WeChat would open");
    }
}
