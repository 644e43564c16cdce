/*
 * On Start, unless FirstShowSign is already true, fetches sign info and opens the sign panel when
 * a sign can be claimed.
 */
using UnityEngine;

public class MainAutoTriggerController : MonoBehaviour
{
    public GameObject dailySignObj;

    public static bool FirstShowSign = false;

    // Start is called before the first frame update
    void Start()
    {
        if(!FirstShowSign) {
            DailySignProxy.Instance.GetSignInfo(delegate(UserSignInfo info) {
                if(DailySignProxy.Instance.CanTakeSign()) {
                    // The callback may arrive after this object is destroyed; Unity's overloaded
                    // null check stops access to the destroyed object.
                    if(this != null && this.gameObject != null && dailySignObj != null) {
                        dailySignObj.SetActive(true);
                    }
                }
            });
        }
    }
}
