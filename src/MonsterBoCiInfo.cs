/*
 * One editable row of monster wave counts: GetInfo reads seven InputFields into a MonsterWave and
 * SetInfo fills them from one. The add button clones the row just below itself and the delete
 * button removes it. A static OnCreate event shared by all rows renumbers every row from its
 * sibling index whenever a row starts or is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterBoCiInfo : MonoBehaviour
{
    InputField[] inputs;//0普通怪，1HP，2速度，3分裂，4盾怪，5HP怪，BOSS
    Button AddBtn;//加一行的按钮
    Button DelBtn;//删除这一行的按钮
    Text RowNum;//第几行

    static System.Action OnCreate;


    private void Awake()
    {
        // The fields come in hierarchy order, which is the order GetInfo and SetInfo index 0 to 6,
        // so a row needs at least seven.
        inputs = GetComponentsInChildren<InputField>();
        AddBtn = transform.Find("增加").GetComponent<Button>();
        DelBtn = transform.Find("删除").GetComponent<Button>();
        RowNum = transform.Find("排数").GetComponent<Text>();

        AddBtn.onClick.AddListener(AddEvn);
        DelBtn.onClick.AddListener(DelEvn);

    }

    private void Start()
    {
        // Every subscribed row refreshes, so an insert shifts the rows below: adding after row 2
        // makes the clone 3 and the old 3 becomes 4.
        OnCreate += OnRowCreate;
        OnCreate ?.Invoke();
    }

    private void OnDestroy()
    {
        OnCreate -= OnRowCreate;
        OnCreate ?.Invoke();
    }

    void OnRowCreate()
    {
        RowNum.text = this.transform.GetSiblingIndex().ToString();
    }

    /// <summary>
    /// 信息增加
    /// </summary>
    void AddEvn()
    {
        Transform transform = GameObject.Instantiate(this.transform);
        transform.SetParent(this.transform.parent,false);
        transform.SetSiblingIndex(this.transform.GetSiblingIndex() + 1);

    }

    /// <summary>
    /// 信息删除
    /// </summary>
    void DelEvn()
    {
        // The last row is never deleted (the hidden template 排 is a child too), so one row always remains.
        if (this.transform.parent.childCount>2)
        {
            // Detaching takes the row out of the sibling order now, while Destroy waits for the
            // end of the frame, so the renumbering in OnDestroy already sees the final indices.
            this.transform.parent = null;
            Destroy(this.gameObject);
        }

    }

    public MonsterWave GetInfo()
    {
        MonsterWave monsterWave = new MonsterWave();
        monsterWave.Ordinary = MyTools.ToInt(inputs[0].text);
        monsterWave.HP = MyTools.ToInt(inputs[1].text);
        monsterWave.Speed = MyTools.ToInt(inputs[2].text);
        monsterWave.Split = MyTools.ToInt(inputs[3].text);
        monsterWave.Shield = MyTools.ToInt(inputs[4].text);
        monsterWave.AddHP = MyTools.ToInt(inputs[5].text);
        monsterWave.Boss = MyTools.ToInt(inputs[6].text);
        return monsterWave;
    }

    public void SetInfo(MonsterWave info)
    {
        this.inputs[0].text = info.Ordinary.ToString();
        this.inputs[1].text = info.HP.ToString();
        this.inputs[2].text = info.Speed.ToString();
        this.inputs[3].text = info.Split.ToString();
        this.inputs[4].text = info.Shield.ToString();
        this.inputs[5].text = info.AddHP.ToString();
        this.inputs[6].text = info.Boss.ToString();
    }

}
