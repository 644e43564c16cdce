/*
 * Shows a boss's portrait, name, description and skill list in a popup reached through the static
 * Instance set in Awake. OpenPanl fills it from BossInfoMng and rebuilds the skill list by cloning
 * a template entry. Either close button hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterDetailsPanl : MonoBehaviour
{
    public static MonsterDetailsPanl Instance;
    private Transform panl;
    private Image headImg;
    private Text monsterTxt;
    private Text detailsTxt;
    private Transform skill;
    private Button maxCloseBtn;
    private Button closeBtn;
    void Awake()
    {
        // The last instance to wake holds Instance, and it must be awake before anyone calls
        // OpenPanl.
        Instance = this;

        maxCloseBtn = transform.Find("MaxClose").GetComponent<Button>();

        panl = transform.Find("Panl");
        closeBtn = panl.Find("关闭").GetComponent<Button>();
        headImg = panl.Find("头像/Image").GetComponent<Image>();
        monsterTxt = panl.Find("头像").GetComponentInChildren<Text>();
        detailsTxt = panl.Find("描述").GetComponentInChildren<Text>();
        skill = panl.Find("技能/Viewport/Content/技能说明");
        maxCloseBtn.onClick.AddListener(ClosePanl);
        closeBtn.onClick.AddListener(ClosePanl);
    }

    public void OpenPanl(int id)
    {
        maxCloseBtn.gameObject.SetActive(true);
        panl.gameObject.SetActive(true);
        BossInfo bossInfo = BossInfoMng.GetBossInfo(id);
        // For an unknown id the panel still opens, keeping the previous boss's content.
        if (bossInfo != null)
        {
            headImg.sprite = bossInfo.GetSprite();
            detailsTxt.text = bossInfo.txt;
            monsterTxt.text = bossInfo.name;
            //显示技能
            foreach (Transform item in skill.parent)
                if (item != skill) Destroy(item.gameObject);
            // txt2 is read as alternating name and description entries, so the count must be even.
            // Four entries give two skills, while an odd trailing name would index past the end.
            string[] str = MyTools.GetParameter(bossInfo.txt2);
            for (int i = 0; i < str.Length; i += 2)
            {
                string skillName = str[i];
                string context = str[i + 1];
                CreateSkill(skillName, context);
            }
        }
    }

    private void ClosePanl()
    {
        maxCloseBtn.gameObject.SetActive(false);
        panl.gameObject.SetActive(false);
    }

    /// <summary>
    /// 创建一个技能说明
    /// </summary>
    /// <param name="skillName">技能名称</param>
    /// <param name="context">说明</param>
    private void CreateSkill(string skillName, string context)
    {
        // Each clone goes under the template's parent. OpenPanl's cleanup removes every child
        // except the template.
        Transform go = Instantiate(skill, skill.parent);
        //技能名称
        go.Find("技能名称").GetComponent<Text>().text = skillName;
        //技能说明
        go.Find("Text").GetComponent<Text>().text = context;
        go.gameObject.SetActive(true);
    }
}
