/*
 * Hosts the task window. On creation it asks the proxy for fresh gift, score chest, daily and
 * achievement data, and it starts on the daily tab. It switches tabs through each sub-controller's
 * menu button and closes when the background or close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTaskController : MonoBehaviour
{
    public DailyTaskController dailyTaskController;
    public AchievementTaskController achievementTaskController;
    public Button bgBtn;
    public Button closeBtn;

    private void Awake()
    {
        GameTaskProxy.Instance.RefreshDailyTaskScoreChest();
        GameTaskProxy.Instance.RefreshDailyTaskGift();
        GameTaskProxy.Instance.RefreshDailyTaskList();
        GameTaskProxy.Instance.RefreshAchievementTaskList();
    }

    private void Start()
    {
        dailyTaskController.SetActive(true);
        achievementTaskController.SetActive(false);
        dailyTaskController.menuBtn.onClick.AddListener(OnClickDailyTaskMenu);
        achievementTaskController.menuBtn.onClick.AddListener(OnClickAchievementTaskMenu);
        bgBtn.onClick.AddListener(OnClickClose);
        closeBtn.onClick.AddListener(OnClickClose);
    }

    void OnClickDailyTaskMenu()
    {
        dailyTaskController.SetActive(true);
        achievementTaskController.SetActive(false);
    }

    void OnClickAchievementTaskMenu()
    {
        dailyTaskController.SetActive(false);
        achievementTaskController.SetActive(true);
    }

    void OnClickClose()
    {
        // Destroy takes effect only at the end of the frame, so the object is also deactivated to
        // hide it at once.
        Destroy(gameObject);
        gameObject.SetActive(false);
    }
}
