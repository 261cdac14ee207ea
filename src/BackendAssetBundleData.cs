/*
 * Holds inspector-set data: a download-speed test flag, its name, and a URL list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackendAssetBundleData : MonoBehaviour 
{
	public bool isTestingDownloadSpeed;
	public string downloadSpeedTestName = string.Empty;
	public List<string> urls;
	
}
