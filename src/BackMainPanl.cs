/*
 * Wires the attached button so a click loads the Main scene, then broadcasts the exit-game event.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 返回
/// </summary>
public class BackMainPanl : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Back);
    }

    private void Back()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        EventCenter.Broadcast(AllEventType.OnExitGame);
    }
}
