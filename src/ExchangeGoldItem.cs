/*
 * Shows one gold-for-diamonds exchange offer and handles its button. SetData stores the offer and
 * fills both labels. A click checks the diamonds held against the cost, then asks for confirmation
 * before ShopProxy performs the exchange.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeGoldItem : MonoBehaviour
{
    public Text goldNumText;
    public Text diamondNumText;
    public Button btn;

    private ExchangeGoldInfoResult data;

    private void Start() {
		btn.onClick.AddListener(OnClickBtn);
	}

    private void OnClickBtn()
    {
        // The balance is checked before any confirmation appears, so an offer the player cannot
        // afford only shows the not-enough-diamonds popup and sends no request.
        if (GameInfo.accountInfo.diamond < data.diamond) {
            PopPanl.Instance.OpenPanl("钻石不足");
            return;
        }
        PopPanl.Instance.OpenPanl("是否兑换金币?", () => {
            ShopProxy.Instance.ExchangeGold(data.id);
        }, true);
    }

    public void SetData(ExchangeGoldInfoResult data) {
        this.data = data;
        UpdateView();
    }

	private void UpdateView()
	{
        goldNumText.text = data.gold.ToString();
        diamondNumText.text = data.diamond.ToString();
	}
}
