using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Internet check: fetches the check address and reports whether it answered without error.
/// The address is the environment variable NETWORK_CHECK_URL, else defaultCheckUrl.
/// </summary>
public static class NetworkHelper {

	const string defaultCheckUrl = "https://www.google.com";

	public static IEnumerator CheckInternetConnection(Action<bool> action){
		string url = Environment.GetEnvironmentVariable("NETWORK_CHECK_URL");
		WWW www = new WWW(string.IsNullOrEmpty(url) ? defaultCheckUrl : url);
		while (!www.isDone) {
			yield return null;
		}
		action(string.IsNullOrEmpty(www.error));
	}
}
