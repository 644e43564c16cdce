/*
 * A single shared message popup, created on first access from the UI/弹窗 resource and parented
 * under the object named Canvas. OpenPanl brings it to the front, sets the text and an optional
 * confirm callback, and hides the cancel button in one-button mode. Confirm runs the callback and
 * then closes; close and cancel only close.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopPanl : MonoBehaviour
{
    private static PopPanl instance;
    private Button close, QueDing, QuXiao;
    private Text describe;
    private Transform Panl;
    private System.Action backEvn;
    public static PopPanl Instance
    {
        get
        {
            // Unity's implicit bool is also false for a destroyed object, so a popup lost along
            // with its canvas is recreated here.
            if (!instance)
            {
                instance = Instantiate(Resources.Load<PopPanl>("UI/弹窗"));
                Transform panle = GameObject.Find("Canvas").transform;
                instance.transform.SetParent(panle, false);
            }
            return instance;

        }
    }
    void Awake()
    {
        close = transform.Find("Close").GetComponent<Button>();
        QueDing = transform.Find("Close/Image/按钮/确定").GetComponent<Button>();
        QuXiao = transform.Find("Close/Image/按钮/取消").GetComponent<Button>();
        Panl = transform.Find("Close/Image");
        describe = transform.Find("Close/Image/Text").GetComponent<Text>();
        QuXiao.onClick.AddListener(ClosePanl);
        close.onClick.AddListener(ClosePanl);
        QueDing.onClick.AddListener(QueDingEvn);
    }

    private void QueDingEvn()
    {
        backEvn?.Invoke();
        ClosePanl();
    }

    public void OpenPanl(string txt)
    {
        // This overload plays the click sound; the three-argument one does not.
        OpenPanl(txt, null, true);
        AudioMng.Instance?.PlayWindowClick();
    }

    public void OpenPanl(string txt,System.Action backEvn,bool oneBtn)
    {
        instance.transform.SetAsLastSibling();
        Panl.gameObject.SetActive(true);
        close.gameObject.SetActive(true);
        describe.text = txt;
        this.backEvn = backEvn;
        if (oneBtn)
        {
            QuXiao.gameObject.SetActive(false);
            return;
        }
        QuXiao.gameObject.SetActive(true);
    }

    /// <summary>
    /// 敬请期待
    /// </summary>
    public void QiDai()
    {
        OpenPanl("敬请期待");
    }
    private void ClosePanl()
    {
        // Clearing the callback stops a later close from rerunning a stale action.
        backEvn = null;
        Panl.gameObject.SetActive(false);
        close.gameObject.SetActive(false);
        AudioMng.Instance?.PlayWindowClick();
    }
}
