using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localized image of a page: UpdatePage loads the sprite Resources "RESOURCENAME_LANG" into
/// this object's Image.
/// </summary>
public class PageUpdater : MonoBehaviour {

	public string resourceName;

	public void UpdatePage(){
		Sprite sprite = Resources.Load<Sprite>(LocalizationHelper.GetLocalizedResourceName(resourceName, string.Empty));
		if (sprite)
			GetComponent<Image>().sprite = sprite;
	}
}
