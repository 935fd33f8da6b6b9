/*
 * Starts each download once and caches the request by file name without extension, so URLs sharing
 * that name get the same request.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ResourceM
{
	private static Dictionary<string, WWW> wwws = new Dictionary<string, WWW>();

	public static WWW Download(string url)
	{
		string name = Path.GetFileNameWithoutExtension (url);
		if (wwws.ContainsKey (name)) {
			return wwws[name];
		}
		WWW w = new WWW (url);
		wwws[name] = w;
		return w;
	}
}
