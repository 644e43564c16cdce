/*
 * Renders one ranking row, or hides the row's frame when given null data.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRankItem : MonoBehaviour
{
    public Sprite[] topThreeSprtes;
    public Image topThreeIconImage;
    public Text rankNumText;
    public Text playerNameText;
    public Text scoreText;

    public GameObject frameObj;

    public GameRankInfo data { get; private set; }

    const int NICK_NAME_MAX_LEN = 6;

    public void SetItemData(GameRankInfo data) {
        this.data = data;
        UpdateView();
    }

    void UpdateView() {
        frameObj.SetActive(data != null);

        if(!frameObj.activeSelf) {
            return;
        }

        int rank = data.ranking;
        // Ranks 1 to 3 show the medal sprite at index rank - 1; any other rank shows the number as
        // text.
        bool top = rank <= 3;

        topThreeIconImage.gameObject.SetActive(top);
        rankNumText.gameObject.SetActive(!top);

        if(top) {
            topThreeIconImage.sprite = topThreeSprtes[rank - 1];
        } else {
            rankNumText.text = rank + "";
        }

        string name = data.nickname;
        // Example: "ABCDEFGH" is longer than 6, so it becomes "ABCDEF...".
        if(name.Length > NICK_NAME_MAX_LEN) {
            name = data.nickname.Substring(0, NICK_NAME_MAX_LEN) + "...";
        }
        playerNameText.text = name;

        scoreText.text =data.endless_integral + "";
    }
}

public class GameRankInfo
{
    public int ranking;
    public string nickname;
    public int endless_integral;
}

public class GameRankResult
{
    public GameRankInfo user;
    public GameRankInfo[] list;
}
