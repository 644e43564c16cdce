/*
 * Shows progress toward one of three free chests (ordinary, rare or epic, picked by index 0, 1 or
 * 2) and claims it on click. The same FreeChestInfoResult is passed to every slot, and each slot
 * reads its own pair of fields from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeChestItem : MonoBehaviour
{
    public Text progressText;
    public GameObject completedObj;
    public Button btn;

    private FreeChestInfoResult data;
    private int index;

    private void Start() {
        btn.onClick.AddListener(OnClickBtn);
    }

	private void OnClickBtn()
	{
        // Index 0, 1 and 2 map to box types 1, 2 and 3, which matches the index + 1 sent to
        // TakeFreeChest; any other index leaves boxType at 0.
        int boxType = 0;
        switch (index) {
            case 0:
                boxType = 1;
                break;
            case 1:
                boxType = 2;
                break;
            case 2:
                boxType = 3;
                break;
        }
        BaoXiangPanl.Instance.OpenBoxPanl(boxType, true, () => {
            ShopProxy.Instance.TakeFreeChest(index + 1);
        });
	}

	public void SetData(FreeChestInfoResult data, int index) {
        this.data = data;
        this.index = index;
        UpdateView();
    }

    public void UpdateView()
	{
        int totalValue = 0;
        int progressValue = 0;
        switch (index) {
            case 0:
                progressValue = data.ordinary;
                totalValue = data.ordinary_num;
                break;
            case 1:
                progressValue = data.rare;
                totalValue = data.rare_num;
                break;
            case 2:
                totalValue = data.epic_num;
                progressValue = data.epic;
                break;
        }
        // The shown progress is capped at the total. For example, ordinary = 7 with ordinary_num =
        // 5 shows "5/5", and the completed marker turns on because 7 >= 5.
        progressText.text = Mathf.Min(progressValue, totalValue) + "/" + totalValue;
        completedObj.SetActive(progressValue >= totalValue);
    }
}
