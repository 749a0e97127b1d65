using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene afresh as the host does, and drives it with the host's input commands.
public static class Game {
	public static void Load(string scene, System.Action prefs = null) {
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
		prefs?.Invoke();
		Scenes.Register();
		SceneManager.LoadScene(scene);
		PlayerLoop.Step();
	}

	public static void Run(params string[] commands) {
		foreach (string c in commands) Commands.Run(c);
	}

	public static bool Printed(string text) => PlayerLoop.printed.Exists(l => l.Contains(text));

	public static bool Active(string name) => GameObject.Find(name) != null;

	public static string Scene => SceneManager.GetActiveScene().name;

	// Answers the open parent gate as an adult (right) or a child (wrong).
	public static void AnswerGate(bool right) {
		ParentGate gate = GameObject.Find("ParentGate").GetComponent<ParentGate>();
		for (int i = 0; i < 3; i++)
			if ((gate.transform.Find("Answer" + i).GetComponentInChildren<UnityEngine.UI.Text>().text == gate.answer.ToString()) == right) {
				Run("click Answer" + i);
				return;
			}
	}
}

public static class Net {
	// A local address that answers one HTTP request, or (answering false) one that refuses.
	public static string Url(bool answering) {
		var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
		if (!answering) listener.Stop();
		else System.Threading.Tasks.Task.Run(() => {
			using (var client = listener.AcceptTcpClient()) {
				var stream = client.GetStream();
				stream.Read(new byte[4096], 0, 4096);
				byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
				stream.Write(reply, 0, reply.Length);
			}
			listener.Stop();
		});
		return "http://127.0.0.1:" + port + "/";
	}
}
