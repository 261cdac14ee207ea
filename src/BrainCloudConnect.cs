/*
 * Keeps one persistent component that initialises the brainCloud wrapper, signs in anonymously and
 * then moves from the backend connector scene to the main menu. Awake starts the connection, and
 * without internet it goes to the menu at once. A successful sign-in hands off to
 * BrainCloudStats.ReadGlobalProperties, whose callbacks call loadNextSceneAfterConnector. A failed
 * sign-in and the timeout coroutine call that method directly. The didLeftBackendConnector flag
 * lets only the first of those calls change scene. On resume from pause it re-initialises and
 * signs in again if needed.
 */
using UnityEngine;
using System.Collections;

public class BrainCloudConnect : MonoBehaviour {
	
	/// <summary>
	/// Cached singleton, filled lazily by Instance.
	/// </summary>
	private static BrainCloudConnect instance = null;

	/// <summary>
	/// Reuses any instance already in the scene, or creates a new GameObject for one, and marks it
	/// to survive scene loads.
	/// </summary>
	public static BrainCloudConnect Instance{
		get{
			if(instance == null){
				instance = GameObject.FindObjectOfType<BrainCloudConnect>();
				if(instance == null){
					instance = new GameObject("BrainCloudConnect").AddComponent<BrainCloudConnect>();
				}
				
				DontDestroyOnLoad(instance.gameObject);
			}
			
			return instance;
		}
		
	}	
	
	private string m_authStatus = "Welcome to brainCloud";	

	private float timeAuthenticateStarted = 0;

	private bool didLeftBackendConnector = false;

	void Awake() 
	{
		Debug.Log("<color='lime'>"+Application.runInBackground+"</color>");

		DontDestroyOnLoad(gameObject);

		// Instance finds a BrainCloudConnect through FindObjectOfType, normally this one, so the
		// connection starts from the first Awake.
		Instance.StartConnection();

		Debug.Log("run in background default: "+Application.runInBackground);
	}	

	private void StartConnection(){
		// Keeps sign-in and the timeout coroutine running while the app is unfocused.
		// BrainCloudStats sets it back to false once the properties have been read or have failed.
		Application.runInBackground = true;

		BrainCloudWrapper.Initialize();

		if(ConnectionChecker.isConnectedToInternet())
		{
			TryAuthenticate();
		}
		else
		{
			Debug.Log("NO INTERNET CONNECTION, SKIPPING BACKEND");

			loadNextSceneAfterConnector();
		}
	}

	void testLoad()
	{
		Application.LoadLevel(SceneManager.mainMenu);
	}

	public void TryAuthenticate() 
	{
		Debug.Log("Profile Id: " + BrainCloudWrapper.GetInstance().GetStoredProfileId());
		Debug.Log("Anonymous Id: " + BrainCloudWrapper.GetInstance().GetStoredAnonymousId());
		m_authStatus = "Attempting to authenticate";
		// The reply comes later through the two callbacks, so the timeout below is armed right
		// after the request goes out.
		BrainCloudWrapper.GetInstance().AuthenticateAnonymous(OnSuccess_Authenticate, OnError_Authenticate);
	
		// The timeout is only armed on the connector scene before it has been left, so a
		// re-authentication after resume never forces a scene change.
		if(Application.loadedLevelName == SceneManager.backendConnector && !didLeftBackendConnector)
		{
			timeAuthenticateStarted = Time.time;
			
			StartCoroutine("checkIfTimeoutReached");
			
		}

	}	

	void AppendLog(string log, bool error=false)
	{
		string newl = m_authStatus;
		// Prepends, so the newest entry sits at the top of the status text.
		m_authStatus = "\n"+log+"\n"+newl;
		if(error)
		{
			Debug.LogError(log);
		}
		else
		{
			Debug.Log(log);
		}
		
	}

	// Function called on a successful authentication with the server
	public void OnSuccess_Authenticate(string responseData, object cbObject) 
	{
		Application.runInBackground = true;
		m_authStatus = "Authenticate successful!";
		Debug.Log(m_authStatus);
		BrainCloudStats.Instance.ReadGlobalProperties();	
		
	}

	// Function called on a failed authentication with the server
	public void OnError_Authenticate(int statusCode, int reasonCode, string responseData, object cbObject) 
	{

		AppendLog(responseData);
		Debug.Log(m_authStatus);

		// On status 202 both stored IDs are cleared, so the next AuthenticateAnonymous does not
		// reuse them.
		if(statusCode == 202)
		{

			BrainCloudWrapper.GetInstance().ResetStoredAnonymousId();
			BrainCloudWrapper.GetInstance().ResetStoredProfileId();
		}

		if(Application.loadedLevelName == SceneManager.backendConnector)
		{
		
			loadNextSceneAfterConnector();
		}
		// When the call above has already run, this second call returns at once because of the
		// didLeftBackendConnector guard.
		loadNextSceneAfterConnector();	
		
	}
	
	// leaves the connector scene once 7 seconds have passed since authentication started;
	// the coroutine is stopped in loadNextSceneAfterConnector
	public IEnumerator checkIfTimeoutReached()
	{
		// For example, if authentication started at Time.time 3.0 and HARD_TIMEOUT_BACKEND is 7,
		// it yields every frame until Time.time reaches 10.
		while(Time.time < (timeAuthenticateStarted + ConfigData.HARD_TIMEOUT_BACKEND))
		{
			yield return null;
		}
		
		loadNextSceneAfterConnector();

	}

	public void loadNextSceneAfterConnector()
	{
		// This guard lets the success path, the failure path and the timeout all call here without
		// loading the menu twice.
		if(didLeftBackendConnector)
		{
			return;
		}
		didLeftBackendConnector = true;
		// Stopping by name works because the coroutine was started with the string overload.
		StopCoroutine("checkIfTimeoutReached");
		Application.LoadLevel(SceneManager.mainMenu);
	}
	
	private void OnApplicationPause( bool pause ){
		if ( pause ){
		}
		else{
			// On resume the wrapper may need initialising again and the session re-authenticating
			// before backend calls can work.
			if(!BrainCloudWrapper.GetBC().IsInitialized())
			{
				BrainCloudWrapper.Initialize();
			}
			if(!BrainCloudWrapper.GetBC().IsAuthenticated())
			{
				TryAuthenticate();
			}
		}
	}
}
