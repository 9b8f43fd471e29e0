/*
 * Picks the first scene at startup: it initializes the database, asks the local ads manager to
 * load from its server, and after half a second loads Title if the opening flag is set or a quiz
 * index above zero is saved, otherwise Opening. A local notification, at launch or while running,
 * cancels all LeanTween calls, which drops that pending load, then copies the quiz number, alert
 * text and last-delivery flag into DeliveryController and loads Delivery.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class SplashController : MonoBehaviour {	

	void Awake(){

		// Both notification events go to one handler, so launching from a notification and
		// receiving one while running are treated the same.
		NotificationService.DidLaunchWithLocalNotificationEvent += DidLaunchWithLocalNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent += DidLaunchWithLocalNotificationEvent;

	}

	void OnDisable(){
		// The events are static, so unsubscribing here keeps them from holding and calling this
		// component after it is disabled.
		NotificationService.DidLaunchWithLocalNotificationEvent -= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent -= DidLaunchWithLocalNotificationEvent;
	}

	// Use this for initialization
	void Start () {

		DBController.initDB ();

		LocalAds.Manager.GetInstance ().LoadByServer ();

		checkOpening ();
			
	}

	void checkOpening(){
		if (DBController.optionDB ["opening"] ["value"].AsBool || DBController.GetLastQuizIndex () > 0) {
			LeanTween.delayedCall (0.5f, delegate() {
				SceneManager.LoadScene ("Title");
			});
		} else {
			LeanTween.delayedCall (0.5f, delegate() {
				SceneManager.LoadScene ("Opening");
			});
		}
	}

	// when the app is launched by or receives a local notification
	public void DidLaunchWithLocalNotificationEvent (CrossPlatformNotification _notification){

		// Cancels the delayed Title or Opening load from checkOpening so it cannot replace the
		// Delivery scene.
		LeanTween.cancelAll ();

		Analytics.CustomEvent("launchByAlarm", new Dictionary<string, object> ()
			{
				{ "type", "alarm" }
			});

		IDictionary dictionary = _notification.UserInfo;
		int quizNo = 0;

		// A missing or unparsable quizNo leaves quizNo at 0.
		if(dictionary.Contains("quizNo") == true){
			try {
				quizNo = int.Parse(dictionary["quizNo"].ToString());
			} catch (System.Exception) {

			}
		}

		DeliveryController.QuizNo = quizNo;
		DeliveryController.QuizText = _notification.AlertBody;

		if (dictionary.Contains ("isLast") == true) {
			// Only the exact string "yes" marks the last delivery.
			DeliveryController.IsLastDelivery = dictionary ["isLast"].ToString () == "yes" ? true : false;
		} else {
			DeliveryController.IsLastDelivery = false;
		}

		SceneManager.LoadScene ("Delivery");
	}
}
