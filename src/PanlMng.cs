/*
 * Switches between three main-screen panels with three toggles. Each toggle shows its panel while
 * on and hides it while off, and the selected toggle is drawn wider. The panels are found in
 * Awake, so they exist before Start wires the listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanlMng : MonoBehaviour
{
    public Toggle ZhanDou, TouZi,StoreTog;
    private GameObject ZhanDouPanl, TouZiPanl,StorePanl;
    private void Awake()
    {
        ZhanDouPanl = transform.Find("战斗界面").gameObject;
        TouZiPanl = transform.Find("骰子选择面板").gameObject;
        StorePanl = transform.Find("商城界面").gameObject;
    }
    // Start is called before the first frame update
    void Start()
    {
        GameInfo.DataInit(null,this);
        ZhanDou.onValueChanged.AddListener((bool isOn) => { OnValueChanged(isOn, ZhanDou, ZhanDouPanl); });
        TouZi.onValueChanged.AddListener((bool isOn) => { OnValueChanged(isOn, TouZi, TouZiPanl); });
        StoreTog.onValueChanged.AddListener((bool isOn) => { OnValueChanged(isOn, StoreTog, StorePanl); });
    }

    private void OnValueChanged(bool isOn,Toggle toggle,GameObject @object)
    {
        @object.SetActive(isOn);
        if (isOn)
        {
            // On makes the toggle 360x180, double the 180x180 off size, which marks the active
            // tab.
            toggle.GetComponent<RectTransform>().sizeDelta = new Vector2(360, 180);
        }
        else
        {
            toggle.GetComponent<RectTransform>().sizeDelta = new Vector2(180, 180);
        }
    }
}
