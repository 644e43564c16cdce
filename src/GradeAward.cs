/*
 * Builds the grade reward list with one GradeAwardCell clone per grade table row. Row i is shown
 * as grade i + 2, so the first row is level 2. The "占位置" child is then moved to the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradeAward : MonoBehaviour
{
    private GradeAwardCell Cell;
    private Transform Content;
    private GradeInfo[] gradeInfos;

    void Start()
    {
        Cell = transform.Find("格子").GetComponent<GradeAwardCell>();
        Content = transform.Find("Scroll View/Viewport/Content");

        gradeInfos = TabularDataMng.GetGradeInfo();
        int exp = PlayerPrefsValue.GetExp();
        for (int i = 0; i < gradeInfos.Length; i++)
        {
            GradeAwardCell temp = Instantiate(Cell);
            temp.gameObject.SetActive(true);
            temp.transform.SetParent(Content, false);
            temp.OpenPanl(i + 2, exp, gradeInfos[i]);
        }
        Content.Find("占位置").SetSiblingIndex(Content.childCount - 1);
    }
}
