using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Alert with a message and an OK button. CreateLocalizedDialog instantiates the Resources prefab
/// "AlertDialog" (this component, a child Text "Message" and a child "OK" with a ButtonHandler)
/// and shows the text of the key from Resources "Localization/alerts" (lines "key|lang|text")
/// in the device language, else English.
/// </summary>
public class AlertDialog : MonoBehaviour {

	public static AlertDialog CreateLocalizedDialog(string key){
		GameObject dialog = Instantiate(Resources.Load("AlertDialog", typeof(GameObject))) as GameObject;
		AlertDialog alert = dialog.GetComponent<AlertDialog>();
		alert.transform.Find("Message").GetComponent<Text>().text = GetLocalizedText(key);
		alert.transform.Find("OK").GetComponent<ButtonHandler>().AddActionButton(alert.Close);
		return alert;
	}

	public void Close(){
		Destroy(gameObject);
	}

	private static string GetLocalizedText(string key){
		string language = LocalizationHelper.GetDeviceLanguage();
		string english = key;
		TextAsset alerts = Resources.Load<TextAsset>("Localization/alerts");
		foreach (string line in alerts.text.Split('\n')) {
			string[] fields = line.Trim().Split(new char[] { '|' }, 3);
			if (fields.Length < 3 || fields[0] != key)
				continue;
			if (fields[1] == language)
				return fields[2];
			if (fields[1] == "en")
				english = fields[2];
		}
		return english;
	}
}
