/*
 * Start screen that shows the saved level, starts a game, opens settings without the in-game
 * buttons, or loads the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartPanelSGPP : MonoBehaviour
{
    public Text levelNumText;

    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        // This is set in OnEnable, so the level text is refreshed every time the panel is
        // reactivated, for example after returning home from a game.
        levelNumText.text = "等级: " + CommonDefineSGPP.GetCurrentLevel().ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnStartButtonClick()
    {
        gameObject.SetActive(false);
        GameManagerSGPP.gameManagerInstace.DoGameStart();
        GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[0]);
    }

    public void OnSettingButtonClick()
    {
        // Passing false hides the settings panel's return and restart buttons, since no game is
        // running yet.
        GameManagerSGPP.gameManagerInstace.settingPanel.ShowPanel(false);
        GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[0]);
    }
    public void OnFanHuiZhuYeClick()
    {
        SceneManager.LoadScene(0);
    }
}
