using UnityEngine;

public class ChuMoObj : MonoBehaviour
{
    public System.Action OnMove;

    public void OnBeginDrag(Vector3 eventData)
    {
    }

    public void OnDrag(Vector3 eventData)
    {
        // Keeps the object's own depth, because ScreenToWorldPoint returns the camera-plane z.
        eventData.z = transform.position.z;
        transform.transform.position = eventData;
        OnMove?.Invoke();
    }

    public void OnEndDrag()
    {
    }
}
