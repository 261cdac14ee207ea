// Stand-in for the brainCloud SDK and its server, in process: anonymous authentication that keeps its ids in
// PlayerPrefs, and the global properties read from the JSON file named by BRAINCLOUD_PROPERTIES_FILE, answered in the
// server's reply shape. BRAINCLOUD_FAIL=1 makes every request fail; BRAINCLOUD_FAIL=silent leaves it unanswered.
// Replies come on a later frame, as a network reply would. No network use.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace BrainCloud {
	public delegate void SuccessCallback(string jsonResponse, object cbObject);
	public delegate void FailureCallback(int statusCode, int reasonCode, string jsonError, object cbObject);

	public class BrainCloudClient {
		bool initialized, authenticated;
		readonly BrainCloudGlobalApp globalApp;
		public BrainCloudClient() { globalApp = new BrainCloudGlobalApp(this); }
		public bool IsInitialized() { return initialized; }
		public bool IsAuthenticated() { return authenticated; }
		public BrainCloudGlobalApp GlobalAppService { get { return globalApp; } }
		internal void SetInitialized() { initialized = true; }
		internal void SetAuthenticated() { authenticated = true; }
	}

	public class BrainCloudGlobalApp {
		readonly BrainCloudClient client;
		internal BrainCloudGlobalApp(BrainCloudClient client) { this.client = client; }
		public void ReadProperties(SuccessCallback success, FailureCallback failure, object cbObject) {
			if (!client.IsAuthenticated()) { Internal.Server.Fail(failure, 403, 40304, "No session", cbObject); return; }
			Internal.Server.Reply(() => {
				JsonData data = new JsonData();
				data.SetJsonType(JsonType.Object);
				string path = Environment.GetEnvironmentVariable("BRAINCLOUD_PROPERTIES_FILE");
				if (!string.IsNullOrEmpty(path) && File.Exists(path)) {
					JsonData props = JsonMapper.ToObject(File.ReadAllText(path));
					foreach (string key in props.Keys) {
						JsonData prop = new JsonData();
						prop["name"] = key;
						prop["description"] = "";
						prop["value"] = props[key].ToString();
						data[key] = prop;
					}
				}
				JsonData reply = new JsonData();
				reply["status"] = 200;
				reply["data"] = data;
				return reply.ToJson();
			}, success, failure, cbObject);
		}
	}

	namespace Internal {
		/// <summary>The server's side: answers on a later frame through a kept object.</summary>
		public class Server : MonoBehaviour {
			readonly List<Action> replies = new List<Action>();
			static Server instance;
			static Server Instance {
				get {
					if (instance == null) { instance = new GameObject("BrainCloudServer").AddComponent<Server>(); DontDestroyOnLoad(instance.gameObject); }
					return instance;
				}
			}
			static string Mode { get { return Environment.GetEnvironmentVariable("BRAINCLOUD_FAIL") ?? ""; } }
			void Update() {
				Action[] due = replies.ToArray();
				replies.Clear();
				foreach (Action a in due) a();
			}
			internal static void Reply(Func<string> answer, SuccessCallback success, FailureCallback failure, object cbObject) {
				if (Mode == "silent") return;
				if (Mode != "") { Fail(failure, 900, 90001, "Network error", cbObject); return; }
				Instance.replies.Add(() => { if (success != null) success(answer(), cbObject); });
			}
			internal static void Fail(FailureCallback failure, int status, int reason, string message, object cbObject) {
				if (Mode == "silent") return;
				string json = "{\"status\":" + status + ",\"reason_code\":" + reason + ",\"status_message\":\"" + message + "\"}";
				Instance.replies.Add(() => { if (failure != null) failure(status, reason, json, cbObject); });
			}
		}
	}
}

namespace BrainCloud.JsonFx.Json {
	/// <summary>The SDK's JSON reader, named by the game's using lines only.</summary>
	public static class JsonFxReader { }
}

namespace BrainCloud.LitJson {
	/// <summary>The SDK's copy of LitJson, named by the game's using lines only.</summary>
	public static class LitJsonCopy { }
}

public class BrainCloudWrapper {
	const string ProfileKey = "brainCloud.profileId", AnonymousKey = "brainCloud.anonymousId";
	static BrainCloudWrapper instance;
	readonly BrainCloud.BrainCloudClient client = new BrainCloud.BrainCloudClient();

	public static void Initialize() { GetInstance().client.SetInitialized(); }
	public static BrainCloudWrapper GetInstance() { if (instance == null) instance = new BrainCloudWrapper(); return instance; }
	public static BrainCloud.BrainCloudClient GetBC() { return GetInstance().client; }

	public string GetStoredProfileId() { return PlayerPrefs.GetString(ProfileKey); }
	public string GetStoredAnonymousId() { return PlayerPrefs.GetString(AnonymousKey); }
	public void ResetStoredProfileId() { PlayerPrefs.SetString(ProfileKey, ""); }
	public void ResetStoredAnonymousId() { PlayerPrefs.SetString(AnonymousKey, ""); }

	/// <summary>Signs in with the stored anonymous id, making one (and a profile) for a new player.</summary>
	public void AuthenticateAnonymous(BrainCloud.SuccessCallback success, BrainCloud.FailureCallback failure) {
		if (!client.IsInitialized()) { BrainCloud.Internal.Server.Fail(failure, 400, 40300, "Not initialized", null); return; }
		BrainCloud.Internal.Server.Reply(() => {
			bool newUser = GetStoredAnonymousId() == "";
			if (newUser) PlayerPrefs.SetString(AnonymousKey, Guid.NewGuid().ToString());
			if (GetStoredProfileId() == "") PlayerPrefs.SetString(ProfileKey, Guid.NewGuid().ToString());
			client.SetAuthenticated();
			return "{\"status\":200,\"data\":{\"profileId\":\"" + GetStoredProfileId() + "\",\"newUser\":\"" + (newUser ? "true" : "false") + "\"}}";
		}, success, failure, null);
	}
}
