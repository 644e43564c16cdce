/*
 * Each time this object is enabled, every active child Renderer gets the sortingOrder in order.
 */
using UnityEngine;

public class ParticalDepth : MonoBehaviour {

    public int order;
    void OnEnable () {
        Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
        for (int i = 0, j = allRenderers.Length; i < j; i++)
        {
            allRenderers[i].sortingOrder = order;
        }
    }
}
