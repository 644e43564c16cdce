/*
 * Fills one grade reward row: picks the reward icon, sets the progress bar, places the icon left
 * or right, and decides whether it can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradeAwardCell : MonoBehaviour
{
    private Text GradeTxt;
    private Text AwardNum;
    private Image Pro;
    private Transform Left;
    private Transform Right;
    private GameObject jinBi;
    private GameObject ZuanShi;
    private GameObject Box;
    private Button Icon;
    private void Init()
    {
        GradeTxt = transform.Find("图标/级别").GetComponent<Text>();
        AwardNum = transform.Find("图标/个数").GetComponent<Text>();
        Pro = transform.Find("进度条/进度条").GetComponent<Image>();
        Icon = transform.Find("图标").GetComponent<Button>();
        jinBi = Icon.transform.Find("金币").gameObject;
        Box = Icon.transform.Find("宝箱").gameObject;
        ZuanShi = Icon.transform.Find("钻石").gameObject;
        Left = transform.Find("左");
        Right = transform.Find("右");
    }
    private GradeInfo gradeInfo;
    /// <summary>
    /// 打开面板
    /// </summary>
    /// <param name="grade">等级</param>
    /// <param name="exp">经验</param>
    public void OpenPanl(int grade, int exp, GradeInfo gradeInfo)
    {
        // Init runs on every call, looking up the children by path each time.
        Init();
        this.gradeInfo = gradeInfo;
        GradeTxt.text = grade.ToString();
        int awardnum = 0;
        // Only the first non-zero reward shows, in the order gold, diamond, chest. A chest has no
        // count text.
        if (gradeInfo.gold != 0)
        {
            awardnum = gradeInfo.gold;
            jinBi.SetActive(true);
        }
        else if (gradeInfo.diamond != 0)
        {
            awardnum = gradeInfo.diamond;
            ZuanShi.SetActive(true);
        }
        else if (gradeInfo.treasure_chest != 0)
        {
            Box.SetActive(true);
        }
        if (awardnum != 0)
        {
            AwardNum.text = awardnum.ToString();
        }

        //进度条
        int needexp = TabularDataMng.GetGradeInfo()[grade - 2].experience;
        // Row grade - 2 holds this grade's threshold, so exp 150 against 300 fills half the bar.
        Pro.fillAmount = exp / (float)needexp;
        //图片位置

        if (grade % 2 == 0)
        {
            // Even grades sit on the right and odd ones on the left, giving a zig-zag down the
            // list.
            target = Right;
        }
        else
        {
            target = Left;
        }
        Icon.transform.position = target.position;
        //判断显示交不交互
        if (grade > GradeInfo.GetGrade(exp) || PlayerPrefsValue.GetGradEaward(gradeInfo.id))
        {
            // Locked while the grade from GetGrade is below this one, or once this reward id is
            // recorded as claimed. Nothing sets it back to true.
            Icon.interactable = false;
        }


    }

    private Transform target;
}
