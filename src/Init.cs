/*
 * Boot object for the startup scene. It checks whether the dynamic font can render Chinese glyphs,
 * keeps itself alive across scene loads, seeds a static settings table, starts the analytics
 * session and then moves on to the Main scene. On the first run, detected through the PlayerPrefs
 * key statementShow2, it shows two background images for 2 and 0.5 seconds before loading Main;
 * later runs just wait 2 seconds. Settings fetched by StartQueryInitSetting overwrite or extend
 * the seeded defaults, and GetInitSetting reads them back with a caller-supplied fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using LitJson;
using UnityEngine;

public class Init : MonoBehaviour
{

    [HideInInspector]
    public static bool isSupportDynamicFont = false;
    public Font dynicfont;
    /// <summary>
    /// Becomes true when the settings request callback finishes, whether or not the response
    /// parsed.
    /// </summary>
    private static bool initOk;
    //屏蔽声明
    private int isEnter = 0;
    public UILabel statement;
    public UILabel GameStart;

    public GameObject[] bg;

    //声明字体色彩码
    private string[] statementTexts = { "[{0:x6}]各位领导各位来宾：\n[{1:x6}]欢迎来到《愚公移山》2.0-戳屏时代，\n[{2:x6}]请调整好您的状态，清空您的节操；开启蛇精病模式，以免（bian）造成不适。\n[{3:x6}]如果您现在在公共场合，请关掉您的手机电源，\n[{4:x6}]或调至静音模式，或调至飞行模式，\n[{5:x6}]或扔出窗外。\n\n\n[{6:x6}]以下是英文翻译：\n[{7:x6}]Ladies and 乡亲们,\n[{8:x6}]If you can understand English,\n[{9:x6}]Only,\n[{10:x6}]Sorry,\n[{11:x6}]We don’t provide translation service\n[{12:x6}]------------------------------------------------\n[{13:x6}]郑（xi）重（wen）声（le）明（jian）：刷机、恢复出厂设置或卸载游戏将导致游戏数据被清除。\n" };

    /// <summary>
    /// Static, so it outlives this component. Start seeds two defaults and the server response
    /// merges into it.
    /// </summary>
    private static Dictionary<string, string> InitSetting = new Dictionary<string, string>();

    private void Awake()
    {
        Debug.Log("width:"+ Screen.width+ "||height"+Screen.height);
        // Errors here are logged and swallowed so the ChargeDelegate setup below still runs.
        try
        {
            statement.width = Util.Width - 80;

            isSupportDynamicFont = CheckDynamicFontSupport();
        }
        catch( Exception e)
        {
            Debug.LogException(e);
        }
        gameObject.AddComponent<ChargeDelegate>().Init();
    }

    private IEnumerator Start()
    {

        //屏蔽声明
        StartCoroutine("showstatement");

        // Keeps this object alive when showstatement loads Main, along with its running
        // coroutines.
        DontDestroyOnLoad(gameObject);

        InitSetting.Add("open_gift", "1");
        InitSetting.Add("free_part", "0");

        //点点初始化
        DCAgent.onResume();
        DCAccount.login();
        yield break;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Mirrors the onResume in Start: going to the background calls onPause and coming back
        // calls onResume.
        if(pauseStatus)
        {
            DCAgent.onPause();
        }else
        {
            DCAgent.onResume();
        }
    }

    //中文内容渲染检测方法
	private bool CheckDynamicFontSupport()
	{
		try
		{
			// Asks the font to rasterize these four characters into its texture. If any texel then
			// has nonzero alpha, the glyphs were drawn and Chinese text is treated as supported.
			// Any exception lands in the catch and the method returns false.
			dynicfont.RequestCharactersInTexture("愚公移山");
			Texture2D fontTexture = (Texture2D)dynicfont.material.mainTexture;
			
			Color[] pixels = fontTexture.GetPixels();
			Debug.Log("length = "+pixels.Length);
			Color pixel;
			for(int i = 0; i < pixels.Length; i++)
			{
				pixel = pixels[i];
				if(pixel.a != 0)
				{
					Debug.Log("------------support");
					return true;
				}
			}
		}
		catch( Exception e)
		{
			Debug.LogException(e);
		}
		Debug.Log("------------un support");
		return false;
	}
	
	private void StartQueryInitSetting()
	{
		// The device identifier is sent as an MD5 hash from Toolkit.md5, together with the channel
		// ID from the Android manifest.
		string url = "http://hd.galvanex.example/ygys/appinit?chid="+GetChannelID()+"&device_id="+Toolkit.md5(SystemInfo.deviceUniqueIdentifier);
		HTTPManager.SendRequest(url, (request, response) =>
		{
			// The response can arrive after this component has been destroyed. Unity's overloaded
			// null check then returns early and initOk stays false.
			if(this == null)
			{
				return;
			}
			try
			{
				JsonReader reader = new JsonReader(response.DataAsText.Trim());
				JsonData jsonData = JsonMapper.ToObject(reader);
				IDictionary dic = jsonData;
				IDictionary data = null;
				if(dic.Contains("data"))
				{
					data = dic["data"]as IDictionary;
				}
				if(data != null)
				{
					// Each key in the response's data object either replaces a seeded default or
					// adds a new entry. Values are stored as strings.
					foreach(object key in data.Keys)
					{
						if(InitSetting.ContainsKey(key.ToString()))
						{
							InitSetting[key.ToString()] = data[key].ToString();
						}else
						{
							InitSetting.Add(key.ToString(), data[key].ToString());
						}
					}
				}
			}
			catch
			{
			}

			// Parse failures are ignored, which leaves the table unchanged. The table is still
			// logged and initOk is still set.
			foreach(string key in InitSetting.Keys)
			{
				Debug.Log("key:"+key + "value"+ InitSetting[key]);
			}

			initOk = true;
		});
	}

	public static string GetChannelID()
	{
		// Calls into an Android Java helper class to read the HT_CHANNEL manifest entry.
		AndroidJavaClass util=new AndroidJavaClass("com.wellevel.toolkit.ToolUtil");
		
		return util.CallStatic<string>("FindManifestData","HT_CHANNEL");
	}

    public static string GetInitSetting(string key, string defaultValue)
    {
        // GetInitSetting("free_part", "1") returns the seeded "0" unless the server changed it. An
        // unknown key returns the given fallback.
        if (!InitSetting.ContainsKey(key))
        {
            return defaultValue;
        }
        return InitSetting[key];
    }

    public static int isShow { get; set; }

    //屏蔽声明
    private IEnumerator showstatement()
    {
        // The value is 0 only on the first run. It is set to 1 right away, so later launches take
        // the 2-second path.
        isShow = PlayerPrefs.GetInt("statementShow2", 0);
        if (isShow == 0)
        {
            PlayerPrefs.SetInt("statementShow2", 1);
            StartCoroutine("showAD");
        }
        else
        {
            yield return new WaitForSeconds(2);
            Application.LoadLevel("Main");
        }
    }

    private IEnumerator showstatement2()
    {
        
        isShow = PlayerPrefs.GetInt("statementShow2", 0);
        if (isShow == 0)
        {
            // All fourteen colors are 0xFFFFFF, so every placeholder becomes [ffffff] and the
            // whole text renders white.
            string statementText = statementTexts[0];
            uint[] colos = new uint[14];

            for (int i = 0; i < colos.Length; i++)
            {
                colos[i] = 0xFFFFFF;
            }

              statement.text = string.Format(statementText, colos[0],
                  colos[1],
                  colos[2],
                  colos[3],
                  colos[4],
                  colos[5],
                  colos[6],
                  colos[7],
                  colos[8],
                  colos[9],
                  colos[10],
                  colos[11],
                  colos[12],
                  colos[13]);
         }
            
        yield return new WaitForSeconds(1);

        PlayerPrefs.SetInt("statementShow2", 1);
        isEnter = 1;
    }

    private void Update()
    {
    }

    private IEnumerator showAD()
    {
        //发布广告图片
        GameStart.gameObject.SetActive(false);
        // bg needs at least two entries. The first shows for 2 seconds, then the second for 0.5
        // seconds, then Main loads.
        bg[0].SetActive(true);
        yield return new WaitForSeconds(2);
        bg[0].SetActive(false);
        bg[1].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("Main");
    }
}
