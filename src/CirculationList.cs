/*
 * Vertical list of prefab cells scrolled by dragging. Awake measures the prefab and container
 * heights, pins the container pivot to top center, then creates and places the cells. Each drag
 * shifts a shared Offset, clamps it to zero through maxOffset, and places every cell again from
 * the top down.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CirculationList : MonoBehaviour,IDragHandler
{
    public RectTransform Prefab;
    
    public float Spacing;
    private float cellHigh;
    private float Offset = 0;

    private float groupheight;
    
    RectTransform[] cells;

    private float maxOffset;
    public void Awake()
    {
        cellHigh = Prefab.GetComponent<RectTransform>().rect.height;
        groupheight = GetComponent<RectTransform>().rect.height;
        GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
        CountCell();

        FirstTransform = cells[0];
        FinalTransform = cells[cells.Length - 1];
        SetPos();

    }

    public void OnDrag(PointerEventData eventData)
    {


        
        Offset += eventData.delta.y;
        
        if (Offset <= 0)
        {
            Offset = 0;
        }

        if (Offset>maxOffset)
        {
            Offset = maxOffset;
        }
        
        SetPos();
        

    }
    Transform FirstTransform, FinalTransform;

    private void SetPos()
    {

        for (int i = 0; i < cells.Length; i++)
        {
            // With the top-left cell pivot, cell i sits i steps of cell height plus spacing below
            // the top, lifted by Offset.
            cells[i].localPosition = new Vector2(0, -i * (cellHigh + Spacing) + Offset);
        }
        
    }



    private void CountCell()
    {

        // Makes enough cells to fill the container plus two; for height 500, cell 90 and spacing
        // 10, count is 5 + 2 = 7 and maxOffset is 100 * 7 - 500 - 10 = 190.
        int count = (int) (groupheight / (cellHigh + Spacing)) + 2;
        
        cells = new RectTransform[count];

        maxOffset = (cellHigh + Spacing) * count - groupheight-Spacing;
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i] = Instantiate(Prefab);
            cells[i].pivot = new Vector2(0f, 1f);
            cells[i].SetParent(transform,false );
        }
    }
}
