/*
 * Attaches an effect to a parent at its local origin and destroys it after a delay, or as soon as
 * it is disabled.
 */
using UnityEngine;

public class SpecialEffectsCtrl : MonoBehaviour
{
    public void SetTarget(Transform parent)
    {
        transform.SetParent(parent,false);
        transform.localPosition = Vector3.zero;
    }

    public void DeferDestroy(float time)
    {
        Destroy(gameObject,time);
    }

    private void OnDisable()
    {
        Destroy(gameObject);
    }
}
