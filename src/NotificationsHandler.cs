/*
 * Keeps a table of pending reminders indexed by ID and schedules them as Android local
 * notifications. Each delay is the time left until the entry's FinTime. Reminders are scheduled
 * when the app pauses and cleared when it regains focus.
 */
using UnityEngine;
using System;
using Area730.Notifications;

[Serializable]
public class NotificationClass
{
	public string Title;
	public string Body;
	public string Group;
	public DateTime FinTime;
}

public class NotificationsHandler : MonoBehaviour
{	
	public static NotificationsHandler Instance;
	public bool UseNotifications = true;
	public NotificationClass[] Notifications = new NotificationClass[13];
	
	void  Awake (){
		Instance = this;
	}
	void  Start (){
		//Sample. Let's make it notify each day
		DateTime FinTime = DateTime.Now;
		FinTime = FinTime.AddMinutes( 1440 );
		Instance.AddNotification( 12, "Your customers are waiting!", "Play now and cook the new recipes!", "Group_PlayAgain", FinTime );
		// A stored value of 1 turns notifications off; any other value, or no stored value, leaves
		// them on.
		UseNotifications = PlayerPrefs.GetInt( "UseNotifications", 0 ) == 1 ? false : true;
		if (!UseNotifications) {
			CancelAllNotifications();
		}
        
    }
	 
	 /// <summary>
	 /// Blanks the Title of every entry whose FinTime is still in the future, so SetupNotifications
	 /// skips that entry afterwards.
	 /// </summary>
	 public void CancelAllNotifications (){
		AndroidNotifications.cancelAll();
		AndroidNotifications.clearAll();
		for (int i = 0; i < Notifications.Length; i++) {
			 TimeSpan Result = DateTime.Now.Subtract( Notifications[i].FinTime );
			 int RealSeconds = (int)Result.TotalSeconds;
			if (RealSeconds < 0) {
				Notifications[i].Title = "";
			}
		}
	}
	
	public void  CancelNotification ( int ID  ){
		AndroidNotifications.cancelNotification( ID );
	}
	
	 public void SetNotification (int ID, string Title, string Body, string Group, int Seconds ){
		if (UseNotifications) {
			CancelNotification( ID );
			 // Splits the seconds into hours, minutes and seconds. For example, 3725 becomes 1
			 // hour, 2 minutes and 5 seconds.
			 int Sec = (int)Mathf.Abs( Seconds );
			 int Min = 0;
			 int Hour = 0;
			while (Sec >= 60) {
				Sec -= 60;
				Min++;
			}
			while (Min >= 60) {
				Min -= 60;
				Hour++;
			}
			TimeSpan Delay = new TimeSpan( Hour, Min, Sec );
			NotificationBuilder nb = new NotificationBuilder( ID, Title, Body );
			nb.setTicker( Title ).setDelay( Delay ).setAutoCancel( true ).setGroup( Group );
			AndroidNotifications.scheduleNotification( nb.build() );
		}
	}
	
	 /// <summary>
	 /// Only fills an entry that already exists; a null slot is left as it is, and an ID outside
	 /// the array throws.
	 /// </summary>
	 public void AddNotification (int ID, string Title, string Body, string Group, DateTime FinTime ){
		if (Notifications[ID] != null) {
			Notifications[ID].Title = Title;
			Notifications[ID].Body = Body;
			Notifications[ID].Group = Group;
			Notifications[ID].FinTime = FinTime;
		}
	}
	 
	/// <summary>
	/// The Space key schedules every pending entry by hand.
	/// </summary>
	void Update(){
		if ( Input.GetKeyDown( KeyCode.Space ) ) {
			SetupNotifications();
		}
	}
	 
	 public void SetupNotifications (){
		for (int i = 0; i < Notifications.Length; i++) {
			if (Notifications[i].Title.Length > 0) {
				// Result is negative while FinTime lies ahead. A FinTime set 1440 minutes ahead
				// gives about 86400 seconds, which is a 24-hour delay.
				TimeSpan Result = DateTime.Now.Subtract( Notifications[i].FinTime );
				int Seconds = (int)Mathf.Abs( (float)Result.TotalSeconds );
				int RealSeconds = (int)Result.TotalSeconds;
				if (RealSeconds < 0) {
					Instance.SetNotification( i, Notifications[i].Title, Notifications[i].Body, Notifications[i].Group, Seconds );
				}
			}
		}
	}
	
	/// <summary>
	/// Returning to the app cancels pending reminders but keeps their entries; pausing schedules
	/// them again.
	/// </summary>
	void OnApplicationFocus( bool hasFocus ) {
		if (hasFocus) {
			AndroidNotifications.cancelAll();
			AndroidNotifications.clearAll();
		}
  	}
	
    void OnApplicationPause(bool pauseStatus) {
    	if (pauseStatus) {
		    SetupNotifications();
		}
    }
}
