/*
 * Button hook that either shows or hides a scene object according to isShow, or spawns a prefab
 * under the object named "Canvas".
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenWindow : MonoBehaviour
{
    public Button btn;
    public GameObject prefabObj;
    public bool IsSceneObj;
    public bool isShow=true;
    void Start()
    {
        btn.onClick.AddListener(OnClickBtn);
    }

    void OnClickBtn()
    {
        if (IsSceneObj)
        {
            prefabObj.SetActive(isShow);
        }
        else
        {
            Instantiate(prefabObj,GameObject.Find("Canvas").transform);
        }
    }
}
