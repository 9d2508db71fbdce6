/*
 * Caches scene lookups in static dictionaries so repeated string lookups skip Unity's scene
 * search. Get(string) uses GameObject.Find, Get(GameObject, string) finds a child by
 * transform.Find under the object found by the parent's name, and the GetComponent and GetImage
 * overloads resolve an object through these, then fetch a component by type name and cache it
 * under the object key plus a dot and the type. Entries stay until Remove or Clear drops them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public static class Cache
{
	public static bool debug = false;
	public static int counter = 0;
	/// <summary>
	/// Keys are scene paths for Get(string) and parent-name/child paths for Get(GameObject,
	/// string); Get adds only objects it found.
	/// </summary>
	private static Dictionary<string, GameObject> _cache = new Dictionary<string, GameObject>(5);
	private static Dictionary<string, Image> _imgs = new Dictionary<string, Image>();
	private static Dictionary<string, Component> _comps = new Dictionary<string, Component>();

	public static void Add(string key, GameObject obj)
	{
		// Dictionary.Add throws if the key is already present, so a second Add for the same key
		// fails.
		_cache.Add(key, obj);
	}

	public static void AddImage(string key, Image obj)
	{
		AddComponent(key, obj);
	}

	public static void AddComponent(string key, Component obj)
	{
		_comps.Add(key, obj);
	}

	public static Component GetComponent(string key, string componentType)
	{
		DebugLog("call GetComponent " + key + " componentType:" + componentType);
		Component obj = null;
		string key1 = key + "." + componentType;
		// A destroyed Unity object compares equal to null, so a stale entry falls through to a
		// fresh lookup.
		if (_comps.ContainsKey(key1) && _comps[key1] != null) {
			obj = _comps[key1];
		} else {
			GameObject o = Get(key);
			if(o){
				obj = o.GetComponent(componentType);
				if (obj != null) {
					AddComponent(key1, obj);
				}
			}
		}
		return obj;
	}

	public static Component GetComponent(GameObject o, string key, string componentType)
	{
		DebugLog("call GetComponent "+o+"key:" + key + " componentType:" + componentType);
		Component obj = null;
		// Example: o named "menu", key "btn" and type "Image" give "menu/btn.Image".
		string key1 = o.name + "/" + key + "." + componentType;
		if (_comps.ContainsKey(key1)) {
			obj = _comps[key1];
		} else {
			GameObject o1 = Get(o, key);
			if(o1){
				obj = o1.GetComponent(componentType);
				if (obj != null) {
					AddComponent(key1, obj);
				}
			}
		}
		return obj;
	}

	public static Image GetImage(string key)
	{
		DebugLog("call GetImage key:" + key);
		return (Image)Cache.GetComponent(key, "Image");
	}

	public static Image GetImage(GameObject o, string key)
	{
		DebugLog("call GetImage "+o+" key:" + key);
		return (Image)Cache.GetComponent(o, key, "Image");
	}


	public static GameObject Get(GameObject o, string key)
	{
		DebugLog("call GameObject "+o+" key:" + key);
		GameObject obj = null;
		string key1 = o.name + "/" + key;
		if (_cache.ContainsKey(key1))
		{
			obj = _cache[key1];
		}
		else
		{
			// The parent is looked up by its name through Get. A parent or child not found gives
			// null.
			GameObject p = Cache.Get(o.name);
			Transform t = p != null ? p.transform.Find(key) : null;
			obj = t != null ? t.gameObject : null;
			if (obj != null)
			{
				Add(key1, obj);
			}
		}
		return obj;
	}

	public static GameObject Get(string key)
	{
		DebugLog("call GameObject key:" + key);
		GameObject obj = null;
		if (_cache.ContainsKey(key))
		{
			obj = _cache[key];
		}
		else
		{
			obj = GameObject.Find(key);
			if (obj != null)
			{
				Add(key, obj);
			}
		}
		return obj;
	}

	public static void Clear()
	{
		_cache.Clear();
		_imgs.Clear();
		_comps.Clear();
	}

	public static void Remove(string key)
	{
		DebugLog("Remove key:" + key);
		string[] a = new string[_comps.Keys.Count];
		_comps.Keys.CopyTo(a, 0);
		foreach (string s in a)
		{
			// Matches any component entry containing the key and a dot, e.g. Remove("btn") drops
			// both "btn.Image" and "menu/btn.Image", while only the exact key leaves _cache.
			if (s.Contains (key + "."))
			{
				_comps.Remove(s);
			}
		}
		_cache.Remove(key);
	}

	public static void DebugLog(string s)
	{
		if (debug){
			Debug.Log(s);
		}
	}
}
