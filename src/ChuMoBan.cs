/*
 * Drives dragging of ChuMoObj components with the left mouse button. A press raycasts from the
 * main camera through the cursor and picks the hit object, holding feeds it cursor world points,
 * and release ends the drag and clears the pick.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class ChuMoBan : MonoBehaviour
{
    public ChuMoObj dice;
    private void Update()
    {
        RaycastHit raycastHit;

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out raycastHit))
            {
                // A hit without a ChuMoObj leaves dice null, so nothing is dragged until the next
                // press.
                dice = raycastHit.transform.GetComponent<ChuMoObj>();
                dice?.OnBeginDrag(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            }
        }

        if (dice != null)
        {
            if (Input.GetMouseButton(0))
            {
                dice.OnDrag(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            dice?.OnEndDrag();
            dice = null;
        }
    }
}
