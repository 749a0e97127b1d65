// Stand-in for the web view plugin's WebViewObject and LanvaZa's WebViewFactory.
using UnityEngine;

public class WebViewObject : MonoBehaviour {
	public void Destroy () {
		PlayerLoop.Log("webview: closed");
		Object.Destroy(gameObject);
	}
}

namespace LanvaZa {
	public class WebViewFactory : MonoBehaviour {}
}
