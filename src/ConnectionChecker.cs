/*
 * Decides whether the device is online by trying the cheap checks first: the platform reachability
 * flags, then an HTTP fetch of URL that only has to open, then a request that needs a 200
 * response. The first success returns true, and false comes only when every check fails.
 */
using UnityEngine;
using System.Net;
using System;
using System.Net.Sockets;

public class ConnectionChecker {
	/// <summary>
	/// The address asked when the platform cannot tell; the CONNECTION_CHECK_URL setting names it.
	/// </summary>
	private static string URL = Environment.GetEnvironmentVariable("CONNECTION_CHECK_URL") ?? "http://127.0.0.1/";
	public static bool isConnectedToInternet ()
	{

		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) 
			return true;
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) 
			return true;
		
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaWiFiNetwork) 
			return true;
		
		if(hasConnection())
			return true;
		
		if(checkConnectionResponse(URL))
			return true;
		
		return false;
	}
	
	
	private static bool checkConnectionResponse(string url)
	{
		try
		{
			// The request waits at most 1000 ms; a timeout, a non-success status (which
			// GetResponse reports as a WebException) or any other error falls to the catch and
			// returns false.
			HttpWebRequest request=(HttpWebRequest)WebRequest.Create(URL);
			request.Timeout=1000;
			request.Credentials=CredentialCache.DefaultNetworkCredentials;
			using (HttpWebResponse response=(HttpWebResponse)request.GetResponse())
			{
				if (response.StatusCode == HttpStatusCode.OK)
				{
					return true;
				}
				else 
				{
					return false;
				}
			}
		}
		catch
		{
			return false;
		}
	}
	
	private static bool hasConnection()
	{
		try
        {
            System.Net.WebClient client = new System.Net.WebClient();
            using (System.IO.Stream stream = client.OpenRead(URL))
            {
            }
		}
		catch(Exception)
		{
			return false;
        }
		return true;
	}
	 
}
