/*
 * Turns screen pointer and drag events into actions in the 3D scene. A drag that starts on a
 * collider tagged "方块" is forwarded to that object's DiceUnitBase. A press that hits no collider
 * shows Lock at the pointer and sets IsMouseDown until release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpiritMove : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler,IPointerDownHandler,IPointerUpHandler
{
    //拖拽状态下是否是拖着方块
    public DiceUnitBase dice = null;

    /// <summary>
    /// Static, so one flag is shared by every SpiritMove. It is set only when a press hits no
    /// collider, and cleared on any release.
    /// </summary>
    public static bool IsMouseDown;

    public LockHit Lock;
    #region 接口实现

    #region 拖拽相关
    public void OnBeginDrag(PointerEventData eventData)
    {   //指向红方块
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Only a hit with this tag sets dice. Otherwise dice stays null and the later drag
        // callbacks skip it.
        if (Physics.Raycast(ray, out hit) && hit.transform.tag == "方块")
        {
            dice = hit.transform.GetComponent<DiceUnitBase>();
            dice.OnBeginDrag(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Lock)
        {
            Vector3 vector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Z is zeroed so Lock sits on the z = 0 plane whatever the camera's depth.
            vector3.z = 0;
            Lock.transform.position = vector3;
        }

        // Drag positions reach the dice only while the left mouse button is held.
        if (dice != null&&Input.GetMouseButton(0))
            dice.OnDrag(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The end position passed is always Vector3.zero, not the pointer. Clearing dice
        // afterwards stops later drags from reaching this object.
        dice?.OnEndDrag(Vector3.zero);
        dice = null;
    }
    #endregion
    public void OnPointerDown(PointerEventData eventData)
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        //其中包含了一些怪的判断
        if (Physics.Raycast(ray, out hit))
        {
            // Any collider hit ends the press here, so IsMouseDown stays false and Lock stays
            // hidden.
            return;
        }
        IsMouseDown = true;
        Lock?.gameObject.SetActive(true);
        if (Lock)
        {
            Vector3 vector3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            vector3.z = 0;
            Lock.transform.position = vector3;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Lock?.gameObject.SetActive(false);
        IsMouseDown = false;
    }
    #endregion
}
