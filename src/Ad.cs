/*
 * Fills advertising textures from a server configuration and shows a "more games" label. RequestAd
 * parses a JSON string, stops if activity_ad is "0", stores the click-through URLs, and starts one
 * DownAd coroutine for each image key present. DownAd loads an asset bundle and puts its main
 * asset on the target texture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Ad : MonoBehaviour
{
	private const string URL = "http://ad.example/yugong/ad.php";
	public bool activityAd = false;
	//游戏退出界面下方的广告图片
	public UITexture texture;
	//菜单界面上方的第一个图片广告
	public UITexture ad1;

    // LOGO右方的图片广告
    public UITexture ad2;
	private string url1;
	private string url2;

	//精彩看点里的： 这图是进入内购商店后开始显示的  落版
	public UITexture ad3;

    // 更多游戏按钮
    public UILabel dianxinWord;
	private string url3;

	private string openUrl = string.Empty;

    // Use this for initialization
	void Awake()
	{
		// The more-games label is shown only when the external config value is non-zero; the local
		// flag starts false.
		activityAd = false;
		bool showMoreGame = false;
		dianxinWord.GetComponent<Button>().eClick += delegate(GameObject target) { ShowMoreGame(); };
		showMoreGame = showMoreGame || (ExternConfig.GetValue("showMoreGame", 0) != 0);
        dianxinWord.gameObject.SetActive(showMoreGame);
	}

    private IEnumerator DownAd(string url, UITexture texture)
    {
       
        Debug.Log("开始下载广告:" + url);
        
        WWW www = ResourceM.Download(url);
        yield return www;
        // The texture is replaced only when the download succeeded and a target exists; on failure
        // the target keeps its current image.
        if (string.IsNullOrEmpty(www.error) && texture != null)
        {
            texture.mainTexture = www.assetBundle.mainAsset as Texture;
            texture.MakePixelPerfect();
            // For ad3 the collider height is set to match the image, and its centre is moved down
            // by half that height so it hangs below the top edge. For example, a height of 200
            // gives a centre y of -100.
            if (texture == ad3)
            {
                Vector3 size = texture.GetComponent<BoxCollider>().size;
                Vector3 center = texture.GetComponent<BoxCollider>().center;
                texture.GetComponent<BoxCollider>().size = new Vector3(size.x, texture.height, size.z);
                texture.GetComponent<BoxCollider>().center = new Vector3(center.x, -texture.height / 2, center.z);
            }
        }
    }

	private void RequestAd(string content)
	{
		JsonReader jsonReader = new JsonReader(content.Trim());
		JsonData jsonData = JsonMapper.ToObject(jsonReader);
		IDictionary dictionary = jsonData;
		if (dictionary.Contains("activity_ad"))
		{
			// Any value other than "0" turns ads on. If the key is missing, the flag keeps its
			// current value, which Awake set to false.
			this.activityAd = (dictionary["activity_ad"].ToString() != "0");
		}
		if (!this.activityAd)
		{
			Debug.Log("服务器配置不需要显示广告");
			return;
		}
		// The URLs are stored before the downloads start, so each image's click target is already
		// set when it appears.
		if (dictionary.Contains("down_ad_url"))
		{
			this.openUrl = dictionary["down_ad_url"].ToString();
		}
		if (dictionary.Contains("top_l_ad_url"))
		{
			this.url1 = dictionary["top_l_ad_url"].ToString();
		}
		if (dictionary.Contains("top_r_ad_url"))
		{
			this.url2 = dictionary["top_r_ad_url"].ToString();
		}
		if (dictionary.Contains("boutique_ad_url"))
		{
			this.url3 = dictionary["boutique_ad_url"].ToString();
		}
		if (dictionary.Contains("down_ad"))
		{
			base.StartCoroutine(this.DownAd(dictionary["down_ad"].ToString(), this.texture));
		}
		if (dictionary.Contains("top_l_ad"))
		{
			base.StartCoroutine(this.DownAd(dictionary["top_l_ad"].ToString(), this.ad1));
		}
		if (dictionary.Contains("top_r_ad"))
		{
			base.StartCoroutine(this.DownAd(dictionary["top_r_ad"].ToString(), this.ad2));
		}
		if (dictionary.Contains("boutique_ad"))
		{
			base.StartCoroutine(this.DownAd(dictionary["boutique_ad"].ToString(), this.ad3));
		}
	}
	
	/// <summary>
	/// Asks the current Android activity to run onMoreGameButtonClicked. Any exception from the
	/// Java bridge is swallowed.
	/// </summary>
	public static void ShowMoreGame()
	{
		try
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			if (androidJavaClass == null)
			{
				return;
			}
			AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			if (currentActivity == null)
			{
				return;
			}
			currentActivity.Call("onMoreGameButtonClicked", new object[0]);
		}
		catch (Exception)
		{
		}
	}

	public static string Platform
	{
		get
		{
            return "android";
		}
	}

	public static string Channel
	{
		get
		{
            return "wellevel";
		}
	}
}
