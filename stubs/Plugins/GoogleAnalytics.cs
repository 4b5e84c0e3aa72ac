// Stand-in for the analytics service: records and prints what the game logs.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics {

	public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

	public readonly List<string> Logged = new List<string>();

	public void LogScreen (string name) {
		Record("screen: " + name);
	}

	public void LogEvent (string category, string action, string label, long value) {
		Record("event: " + category + " / " + action + " / " + label + " / " + value);
	}

	private void Record (string line) {
		Logged.Add(line);
		Debug.Log("GoogleAnalytics " + line);
	}
}
