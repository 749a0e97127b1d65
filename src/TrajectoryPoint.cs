/*
 * Turns every Renderer on this object and its children on or off together.
 */
using UnityEngine;
using DG.Tweening;

public class TrajectoryPoint : MonoBehaviour {
    public void SetEnabled(bool enabled) {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach(var renderer in renderers) {
            renderer.enabled = enabled;
        }
    }
}
