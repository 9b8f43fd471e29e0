/*
 * Keeps a stack of back-key handlers and, when Escape or Backspace is held on Android or in the
 * macOS editor, runs the most recently added one, or opens the exit popup when the stack is empty.
 * Screens push their close action when they open and pop it when they close, as AlarmController
 * does. After each handled press the key is ignored for half a second, because Input.GetKey is
 * true on every frame the key is held.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BackKeyController : MonoBehaviour {
	
	[SerializeField]  private ExitController ExitPopup;
	
    public static BackKeyController Instance {get; set;}
    
    public bool EnabledBackbutton = true;

    List<System.Action> backActionList = new List<System.Action>();

    void Awake () {
        // Set in Awake, so the last BackKeyController to wake is the one that other classes reach.
        Instance = this;

        if (ExitPopup != null) {
	        ExitPopup.init ();
	    }
    }

    void Update () {
        if (Application.platform == RuntimePlatform.Android ||
	            Application.platform == RuntimePlatform.OSXEditor) {
	   		if (Input.GetKey (KeyCode.Escape) || Input.GetKey (KeyCode.Backspace)) {
                if (EnabledBackbutton) {
                    if (backActionList.Count <= 0) {
                        if (ExitPopup != null) {
                            ExitPopup.open ();
                        }
                    } else {
                        playBackButtonAction ();
                    }

                    // Without this half-second lock, a held key would repeat the action every
                    // frame.
                    EnabledBackbutton = false;
                    LeanTween.delayedCall(0.5f, () => {
                        EnabledBackbutton = true;
                    });
                }
            }
	    }
    }
    
    public void AddBackButtonAction (System.Action uAction) {
        backActionList.Add (uAction);
    }
    
    private void playBackButtonAction () {
        // The handler is left on the stack; close methods such as AlarmController.close pop it
        // themselves via RemoveLastBackButtonAction.
        if (backActionList [backActionList.Count - 1] != null) {
            backActionList [backActionList.Count - 1] ();
        }
    }
    
    /// <summary>
    /// Removes only the first matching delegate, wherever it sits in the stack.
    /// </summary>
    public void RemoveBackButtonAction (System.Action uAction) {
        backActionList.Remove (uAction);
    }

    public void RemoveLastBackButtonAction () {
        if (backActionList.Count > 0) {
            backActionList.RemoveAt(backActionList.Count - 1);
        }
    }
}
