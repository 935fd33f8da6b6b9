/*
 * Loads key=value lines from the TextAsset at index languageState into the static res table on
 * Awake. LocalString looks keys up and returns an empty string for unknown keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TxtReader : MonoBehaviour {

    public TextAsset[] txt;                              //读取Txt文件
    public static Dictionary<string, string> res = new Dictionary<string, string>();    //本地化数据队列
    private int languageState = 1;

	void Awake () {
        string input = txt[languageState].text;
        string[] lines = input.Split('\n');
        foreach (var line in lines)
        {
            // Splits at the first '='. Lines without one are skipped, and a repeated key makes
            // Dictionary.Add throw.
            int pos = line.IndexOf("=");
            if (pos < 0)
                continue;
            res.Add(line.Substring(0, pos), line.Substring(pos + 1));
        } 
	}
    public static string LocalString(string key)
    {
        if (res.ContainsKey(key))
            return res[key];     //返回修改后的字符
        return string.Empty;
    }
	void Start () {
	
	}

	void Update () {
	    
	}
}
