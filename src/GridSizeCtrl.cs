/*
 * Keeps a grid's height fitted to its children. It refreshes on enable and whenever Update sees
 * the child count change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class GridSizeCtrl : MonoBehaviour
{
    private int column = 4;
    private int chlieNum = -1;
    private GridLayoutGroup Group;
    private RectTransform Rectt;
    private void OnEnable()
    {
        RefreshSize();
    }
    void Update()
    {
        int chlieNum = transform.childCount;
        if (this.chlieNum != chlieNum)
        {
            this.chlieNum = chlieNum;
            RefreshSize();
        }
    }
    public void RefreshSize()
    {
        if (!Group) Group = GetComponent<GridLayoutGroup>();
        if (!Rectt) Rectt = GetComponent<RectTransform>();
        float cellSize = Group.cellSize.y;
        float spacing = Group.spacing.y;
        int top = Group.padding.top;
        //行数
        int rowCount = 0;
        // Rounds rows up: 9 children in 4 columns give 3 rows, and with cell 100, spacing 10 and
        // top 20 the height is 350.
        if (chlieNum % column == 0) //排除除不尽
        {
            rowCount = chlieNum / column;
        }
        else
        {
            rowCount = chlieNum / column + 1;
        }
        //行
        float hegith = rowCount * (cellSize + spacing) + top;
        // Only the height changes; the width is kept.
        Rectt.sizeDelta = new Vector2(Rectt.sizeDelta.x, hegith);
    }
}
