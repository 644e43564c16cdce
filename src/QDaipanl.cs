/*
 * Opens the shared popup with the 敬请期待 message, as PopPanl.QiDai does.
 */
using UnityEngine;

public class QDaipanl : MonoBehaviour
{
    public void Open()
    {
        PopPanl.Instance.OpenPanl("敬请期待");
    }
}
