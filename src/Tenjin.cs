/*
 * Caches one BaseTenjin component per key and creates it on the first request. createTenjin adds
 * an AndroidTenjin to a hidden GameObject that survives scene loads. It then calls Init either
 * with or without the shared secret, depending on whether one was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Tenjin
{
	public delegate void DeferredDeeplinkDelegate(Dictionary<string, string> deferredLinkData);

	private static Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

	public static BaseTenjin getInstance(string apiKey)
	{
		if (!_instances.ContainsKey(apiKey))
		{
			_instances.Add(apiKey, createTenjin(apiKey, null));
		}
		return _instances[apiKey];
	}

	public static BaseTenjin getInstance(string apiKey, string sharedSecret)
	{
		// The key joins apiKey and sharedSecret with a dot, so the same apiKey asked for with and
		// without a secret yields two separate instances.
		string key = apiKey + "." + sharedSecret;
		if (!_instances.ContainsKey(key))
		{
			_instances.Add(key, createTenjin(apiKey, sharedSecret));
		}
		return _instances[key];
	}

	private static BaseTenjin createTenjin(string apiKey, string sharedSecret)
	{
		GameObject gameObject = new GameObject("Tenjin");
		gameObject.hideFlags = HideFlags.HideAndDontSave;
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		BaseTenjin baseTenjin = gameObject.AddComponent<AndroidTenjin>();
		if (sharedSecret != null)
		{
			baseTenjin.Init(apiKey, sharedSecret);
		}
		else
		{
			baseTenjin.Init(apiKey);
		}
		return baseTenjin;
	}
}
