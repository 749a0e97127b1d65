/*
 * Sets the Mixpanel release and debug tokens on the same object during Awake.
 */
using UnityEngine;

public class MixPanelKeySettings : MonoBehaviour
{
    void Awake ()
    {
        GetComponent<mixpanel.Mixpanel>().token = "YOUR_MIXPANEL_TOKEN";
        GetComponent<mixpanel.Mixpanel>().debugToken = "YOUR_MIXPANEL_DEBUG_TOKEN";
    }
}
