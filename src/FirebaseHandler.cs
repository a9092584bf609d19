/*
 * Sets a default for the installedwithlink remote-config key, then starts an asynchronous fetch.
 * When the fetch finishes, the outcome is taken from the last fetch status: on success, the
 * fetched values are activated and the key is read. The component also subscribes to messaging
 * events: it logs the registration token and turns each incoming data message into an analytics
 * event. DontDestroyOnLoad keeps the object, and so the handlers attached to its events, alive
 * across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Firebase.RemoteConfig;
using Firebase.Messaging;
using Firebase.Analytics;

public class FirebaseHandler : MonoBehaviour 
{	
	public static FirebaseHandler Instance;
    private void Awake()
	{	
        DontDestroyOnLoad(this.gameObject);
		Instance = this;
	}


    public void Start()
    {
        Dictionary<string, object> defaults =
          new Dictionary<string, object>();

		// These are the values that are used if we haven't fetched data from the
        // server
        // yet, or if we ask for values that the server doesn't have:
		
        defaults.Add("installedwithlink",0);//0 means natural, 1 means ad_paid
        // Defaults must be registered before the fetch so that GetValue has a value when the fetch
        // fails or the server lacks the key.
        FirebaseRemoteConfig.SetDefaults(defaults);
        System.Threading.Tasks.Task fetchTask =
            FirebaseRemoteConfig.FetchAsync();
			
        // FetchComplete runs as a task continuation, which may execute on a thread-pool thread
        // rather than Unity's main thread.
        fetchTask.ContinueWith(FetchComplete);

        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }
    private void LateStart()
    {
		ConfigValue InstalledWithLink = FirebaseRemoteConfig.GetValue("installedwithlink", null);
    }

    /// <summary>
    /// The task's own state is only logged. The action taken afterwards comes from
    /// FirebaseRemoteConfig.Info, so it runs even after a cancelled or faulted task.
    /// </summary>
    private void FetchComplete(System.Threading.Tasks.Task fetchTask)
    {
        if (fetchTask.IsCanceled)
        {
            Debug.LogError("Remote Config: Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            Debug.LogError(
              "Remote Config: Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
        }

        var info = FirebaseRemoteConfig.Info;
		switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:

                // Fetched values must be activated before LateStart reads them; otherwise GetValue
                // keeps returning the defaults.
                FirebaseRemoteConfig.ActivateFetched();            
				LateStart();
                break;
            case LastFetchStatus.Failure:
                // Failure reasons other than Error and Throttled produce no log.
                switch (info.LastFetchFailureReason) {
                    case FetchFailureReason.Error:
                        Debug.Log("Remote Config: Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        Debug.Log("Remote Config: Fetch throttled until " + info.ThrottledEndTime);
                        break;
                }
                break;
            case LastFetchStatus.Pending:
                Debug.Log("Remote Config: Latest Fetch call still pending.");
                break;
        }
    }
	
	 public void OnTokenReceived(object sender, TokenReceivedEventArgs token) {		
        Debug.Log("WWWReceived Registration Token: " + token.Token);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
		
		string key = string.Empty;
		string value = string.Empty;

        // Each pass overwrites key and value, so a message with several data pairs ends with the
        // last pair visited, and one analytics event is logged per message.
        foreach(KeyValuePair<string, string> pair in e.Message.Data){
            Debug.Log("Data: " + pair.Key.ToString() + pair.Value.ToString());
			key = pair.Key.ToString();
			value = pair.Value.ToString();
        }

		// Logged after the data loop, so the event carries the message's key and value.
		FirebaseAnalytics.LogEvent (
			"notification_gifts",
			new Parameter("key_value", key + " " + value));
		
    }
}
