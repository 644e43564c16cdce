/*
 * Sets the Animator bool "IsMove" according to whether the object moved at least 0.001 units since
 * the last frame.
 */
using UnityEngine;

public class LockHit : MonoBehaviour
{
    /// <summary>
    /// 将锁动画
    /// </summary>
    private Animator Lock;
    private Vector3 oldPos = new Vector3();

    private void OnEnable()
    {
        // Reset here so movement while disabled does not count.
        oldPos = transform.position;
    }
    void Awake()
    {
        Lock = GetComponent<Animator>();
    }
    private void Update()
    {
        if ((transform.position - oldPos).magnitude >= 0.001f)
        {
            Lock.SetBool("IsMove", true);
        }
        else
        {
            Lock.SetBool("IsMove", false);
        }
        oldPos = transform.position;
    }
}
