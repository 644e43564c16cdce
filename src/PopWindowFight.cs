/*
 * Shows a team-selection window whose three toggles choose a dice team and whose PiPei button
 * starts GameInfo.DataInit and then loads a stored scene. Turning a toggle on sets
 * SelectDicePanl.indexTeam and GameInfo.DiceTeam from ConfigMng.GetDiceItems(), then refreshes the
 * dice images through OnEnable. OpenPanl must run before PiPei is clicked, because it stores the
 * scene name that Load later uses.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class PopWindowFight : MonoBehaviour
{
    public Toggle[] TeamTog;
    public Image[] DiceTeamImg;
    public Button CloseBtn;
    public Button PiPei;
    public GameObject PiPeiZhong;
    public Text hint;

    string sceneName;
    Action open;
    public void OnEnable()
    {
        // Slot i shows the sprite of the i-th dice id, so DiceTeamImg needs at least
        // GameInfo.DiceTeam.Length entries.
        for (int i = 0; i < GameInfo.DiceTeam.Length; i++)
        {
            DiceInfo dice = DiceInfoMng.GetDiceInfo(GameInfo.DiceTeam[i]);
            DiceTeamImg[i].sprite = dice.GetDiceSprite();
        }
    }
    void Awake()
    {
        // Awake runs before Unity's first OnEnable, so GameInfo.DiceTeam already holds team 0 when
        // the images are first drawn.
        AddTeamTogEvn();
    }
    public void Start()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
        PiPei.onClick.AddListener(PiPeiEven);
    }
    void AddTeamTogEvn()
    {
        TeamTog[0].onValueChanged.AddListener((bool isOn) => { ChangeTeam(isOn, 0); });
        TeamTog[1].onValueChanged.AddListener((bool isOn) => { ChangeTeam(isOn, 1); });
        TeamTog[2].onValueChanged.AddListener((bool isOn) => { ChangeTeam(isOn, 2); });

        // Set after the listeners are attached so ChangeTeam runs and team 0 is applied at
        // startup; a toggle already on fires nothing, so ChangeTeam is then called directly.
        if (TeamTog[0].isOn) ChangeTeam(true, 0);
        else TeamTog[0].isOn = true;
    }
    void ChangeTeam(bool isOn, int index)
    {
        // Events with false, from a toggle turning off, change nothing.
        if (isOn)
        {
            SelectDicePanl.indexTeam = index;
            // For example, index 2 takes ConfigMng.GetDiceItems()[2] as the active team.
            GameInfo.DiceTeam = ConfigMng.GetDiceItems()[SelectDicePanl.indexTeam];
            OnEnable();
        }
    }

    public void OpenPanl(string sceneName, string hintString)
    {
        // Re-enabled because PiPeiEven disables it after a click.
        PiPei.interactable = true;
        this.sceneName = sceneName;
        hint.text = hintString;
        gameObject.SetActive(true);
    }

    void PiPeiEven()
    {
        GameInfo.DataInit(Load, this);
        // Disabled so a second click cannot start another GameInfo.DataInit call.
        PiPei.interactable = false;
        PiPeiZhong.SetActive(true);
    }

    void Load()
    {
        SceneManager.LoadScene(sceneName);
    }
}
