using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps a stack of back-key handlers; Escape runs only the most recently added one, and the
/// handler itself must pop its entry or it stays on top.
/// </summary>
public class BackKeyController : InfinityInstance<BackKeyController>
{

	private List<System.Action> BackButtonPressActions = new List<System.Action>();

	void Awake()
	{
		DontDestroyOnLoad (this);
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(BackButtonPressActions.Count > 0){
				// The handler is invoked but not removed here.
				BackButtonPressActions[BackButtonPressActions.Count-1]();
			}
		}
	}
		
	public void AddBackButtonAction(Action _action){
		BackButtonPressActions.Add(_action);
	}

	public void RemoveBackButtonAction(Action _action){
		// Removes the first matching delegate only, so a handler added twice needs two removals.
		if(BackButtonPressActions.Contains(_action)){
			BackButtonPressActions.Remove(_action);
		}
	}

	public void RemoveLastBackButtonAction(){
		if(BackButtonPressActions.Count > 0){
			BackButtonPressActions.RemoveAt(BackButtonPressActions.Count-1);
		}
	}
}
