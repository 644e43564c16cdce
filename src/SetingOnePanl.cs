/*
 * A small menu with sign-in, settings and task buttons; each one opens its target and then closes
 * the menu. The most recently awakened instance is exposed through the static Instance field.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetingOnePanl : MonoBehaviour
{
    public static SetingOnePanl Instance;
    /// <summary>
    /// 签到组件
    /// </summary>
    public GameObject QianDaoPanl;
    private Button setingBtn, qianDaoBtn, taskBnt, closeBtn;
    private Transform panl;
    private void Awake()
    {
        Instance = this;
        closeBtn = transform.Find("关闭").GetComponent<Button>();
        qianDaoBtn = transform.Find("面板/签到").GetComponent<Button>();
        setingBtn = transform.Find("面板/设置").GetComponent<Button>();
        taskBnt = transform.Find("面板/任务").GetComponent<Button>();
        panl = transform.Find("面板");
        qianDaoBtn.onClick.AddListener(OpenQianDao);
        setingBtn.onClick.AddListener(OpenSetingPanl);
        taskBnt.onClick.AddListener(OpenTaskPanl);
        closeBtn.onClick.AddListener(ClosePanl);
    }

    private void OpenQianDao()
    {
        QianDaoPanl.SetActive(true);
        QianDaoPanl.GetComponent<QianDaoPanl>().OpenPanl();
        ClosePanl();
    }

    /// <summary>
    /// 打开设置
    /// </summary>
    private void OpenSetingPanl()
    {
        SettingPanl.Instance.OpenPanl();
        ClosePanl();
    }
    /// <summary>
    /// 打开任务
    /// </summary>
    private void OpenTaskPanl()
    {
        GameObject taskPanl = Resources.Load<GameObject>("GameTask/GameTask");
        // Each press creates a fresh task board under Canvas.
        Instantiate(taskPanl, GameObject.Find("Canvas").transform);
        ClosePanl();
    }


    public void OpenPanl()
    {
        gameObject.SetActive(true);
        closeBtn.gameObject.SetActive(true);
        panl.gameObject.SetActive(true);
    }
    /// <summary>
    /// Only the close button and the panel are hidden, and the root object stays active. OpenPanl
    /// reactivates all three.
    /// </summary>
    public void ClosePanl()
    {
        closeBtn.gameObject.SetActive(false);
        panl.gameObject.SetActive(false);
    }
}
