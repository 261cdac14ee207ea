/*
 * Null-tolerant helpers that treat LitJson object nodes as IDictionary for key lookups, used by
 * BrainCloudStats.
 */
using UnityEngine;
using System.Collections;
using LitJson;

//some legacy functions were used on brainCloudStats, this class is helping to segregate this uncleared mess
public class BrainCloudJsonHelper : MonoBehaviour 
{
	public static bool JsonDataContainsKey(JsonData data, string key)
	{
		bool contains = false;
		                    
		// Null or non-object data (arrays, scalars) yields false instead of throwing.
		if (data == null) return contains;
		if (!data.IsObject) return contains;
		                
		var dict = data as System.Collections.IDictionary;
		if (dict == null) return contains;
		if (dict.Contains(key))
		{
			contains = true;
		}
		return contains;
	}
	
	/// <summary>
	/// Returns null for null or non-object data, which tDictionaryContainsKey then treats as having
	/// no keys.
	/// </summary>
	public static System.Collections.IDictionary getDictionaryFromJsonData(JsonData data)
	{
		if (data == null) return null;
		if (!data.IsObject) return null;
		                
		var dict = data as System.Collections.IDictionary;
		return dict;
	}
	
	public static bool tDictionaryContainsKey(System.Collections.IDictionary tdictionary, string key)
	{
		// A null dictionary means "no keys", so callers can pass getDictionaryFromJsonData results
		// unchecked.
		if ( tdictionary == null )
			return false;
		
		if (tdictionary.Contains (key))
		{
			return true;
		}
		
		return false;
	}
}
