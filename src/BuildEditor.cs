using UnityEngine;
using UnityEngine.UI;

public class BuildEditor : MonoBehaviour
{
    public string buildName;
    public BuildEditorCtrl editorCtrl;
    Button removeBtn;

    SpriteRenderer sprite;
    InputField xInput;
    InputField yInput;

    ChuMoObj chuMoObj;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        chuMoObj = GetComponent<ChuMoObj>();
        // Subscribed before the first OnMove call so that dragging keeps the X and Y fields in
        // sync.
        chuMoObj.OnMove += OnMove;
        xInput = transform.Find("Canvas/X").GetComponent<InputField>();
        removeBtn = transform.Find("Canvas/删除").GetComponent<Button>();
        yInput = transform.Find("Canvas/Y").GetComponent<InputField>();
        xInput.onEndEdit.AddListener(SetX);
        yInput.onEndEdit.AddListener(SetY);
        removeBtn.onClick.AddListener(()=>{
            editorCtrl.RemoveEditor(this);
        });
        // Fills the fields with the starting position. Awake can run before ReadScene, so Start
        // fills them again.
        OnMove();
    }

    private void Start()
    {
        // The sprite and the fields are set in Start so that buildName and the position, set by
        // ReadScene after Instantiate, are already in place.
        sprite.sprite = Resources.Load<SpriteRenderer>("场景建筑物/"+buildName).sprite;
        OnMove();
    }


    void SetX(string text)
    {
        Vector3 pos = transform.localPosition;
        // float.Parse throws a FormatException on text that is not a number.
        pos.x = float.Parse(text);
        transform.localPosition = pos;
    }
    void SetY(string text)
    {
        Vector3 pos = transform.localPosition;
        pos.y = float.Parse(text);
        transform.localPosition = pos;
    }
    void OnMove()
    {
        xInput.text = transform.localPosition.x.ToString();
        yInput.text = transform.localPosition.y.ToString();
    }

    public ShelterInfo GetInfo()
    {
        return new ShelterInfo()
        {
            pos = transform.localPosition,
            rotate = transform.localEulerAngles,
            name = buildName,
        };
    }

    /// <summary>
    /// Sets only the name and transform. The sprite comes from buildName in Start.
    /// </summary>
    public void ReadScene(ShelterInfo shelterInfo)
    {
        buildName = shelterInfo.name;
        transform.localPosition = shelterInfo.pos;
        transform.localEulerAngles = shelterInfo.rotate;
    }
}
