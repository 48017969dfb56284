/*
 * Cycles through a list of UISprite states on each tap and enables only the current one. When
 * gesture, the starting state or resetImage are not set in the Inspector, Initialize fills them in
 * from the object, then subscribes to taps.
 */
using UnityEngine;
using TouchScript.Gestures;
using System.Collections.Generic;

public class StatesButton : MonoBehaviour, IInitialiazable
{

	public UISprite currentSpriteState;
	public TweenAlpha resetImage;
	public TapGesture gesture;
	[Space]
	[Header("")]
	public List<UISprite> states;

	int currentState;
	int statesCount;

	public virtual void Initialize()
	{
		if (gesture == null)
		{
			gesture = GetComponent<TapGesture>();
		}

		if (currentSpriteState == null)
		{
			currentSpriteState = states[0];
			currentState = 0;
		}
		else
		{
			currentState = states.IndexOf(currentSpriteState);
		}

		if (resetImage == null)
		{
			resetImage = GetComponent<TweenAlpha>();
		}

		
		statesCount = states.Count;
		gesture.Tapped += OnButtonPressedHandler;
	}

	void OnButtonPressedHandler(object sender, System.EventArgs args)
	{
		NextVisualState();
	}


	public virtual void NextVisualState()
	{
		// Wraps to the first state after the last one: with 3 states, index 2 goes to 0.
		LoadState((currentState + 1) % statesCount);
	}
	public virtual void LoadState(int stateIndex)
	{
		foreach (var state in states)
		{
			state.enabled = false;
		}
		states[stateIndex].enabled = true;
		currentState = (stateIndex % statesCount);

	}
}
