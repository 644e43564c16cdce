/*
 * Shock line that follows two transforms each frame, placed at the first and stretched toward the
 * second.
 */
using UnityEngine;

public class DianJiXian : MonoBehaviour
{
    public Transform one;
    public Transform two;

    public void SetPos(Transform start, Transform end)
    {
        one = start;
        two = end;
    }

    private void Update()
    {
        if (one != null && two != null)
        {
            transform.position = one.position;
            var dis = (one.position - two.position).magnitude;
            // Aligns the object's up axis along the vector from two to one.
            transform.up = one.position - two.position;
            // Y scale is half the distance: transforms 3 units apart give 1.5.
            transform.localScale = new Vector3(1,dis / 2, 1);
        }
    }
}
