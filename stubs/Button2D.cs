// Replacement for the Button2D plug-in, written from its caller: listeners added for "press" run
// when the mouse is pressed on the button's collider.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Button2D : MonoBehaviour
{
	readonly List<KeyValuePair<string, Action>> listeners = new List<KeyValuePair<string, Action>>();

	public void AddEventListener(string type, Action listener)
	{
		listeners.Add(new KeyValuePair<string, Action>(type, listener));
	}

	void Update()
	{
		RaycastHit hit;
		if (!Input.GetMouseButtonDown(0) || Camera.main == null)
			return;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue) || hit.transform != transform)
			return;
		foreach (KeyValuePair<string, Action> l in listeners.ToArray())
			if (l.Key == "press")
				l.Value();
	}
}
