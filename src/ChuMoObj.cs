/*
 * Moves its object to each dragged point but keeps its own z, then raises OnMove; begin and end
 * drag do nothing.
 */
using UnityEngine;

public class ChuMoObj : MonoBehaviour
{
    public System.Action OnMove;

    public void OnBeginDrag(Vector3 position)
    {
    }

    public void OnDrag(Vector3 position)
    {
        position.z = transform.position.z;
        transform.transform.position = position;
        OnMove?.Invoke();
    }

    public void OnEndDrag()
    {
    }
}
