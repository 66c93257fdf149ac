/*
 * Settings panel that flips the mute and vibrate flags held on the GameManagerSGPP singleton,
 * shows their state, saves them through MainGameManager, and switches between the start and game
 * panels. Most handlers end by playing audioClip[0] as a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelSGPP : MonoBehaviour
{
    public GameObject audioShutPic, vibratePic;
    public GameObject resturnButton, restartButton;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPanel(bool isGameGoing)
    {
        gameObject.SetActive(true);
        // The return and restart buttons appear only when the panel is opened from a running game;
        // the start panel passes false.
        restartButton.SetActive(isGameGoing);
        resturnButton.SetActive(isGameGoing);
    }

    public void OnReturnButtonClick()
    {
        gameObject.SetActive(false);
        GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[0]);
    }
    public void OnAudioButtonClick()
    {
        GameManagerSGPP.gameManagerInstace.audioManager.isMute = !GameManagerSGPP.gameManagerInstace.audioManager.isMute;
        RefreshAudioButtonShow();
    }
    public void RefreshAudioButtonShow()
    {
        audioShutPic.SetActive(GameManagerSGPP.gameManagerInstace.audioManager.isMute);
        // The saved value is the inverse of isMute, that is, whether sound is on; every refresh
        // writes it, even one that only updates the display.
        MainGameManager.SaveSound(!GameManagerSGPP.gameManagerInstace.audioManager.isMute);
        GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[0]);
    }
    public void OnVibrateButtonClick()
    {
        GameManagerSGPP.gameManagerInstace.isVibrate = !GameManagerSGPP.gameManagerInstace.isVibrate;
        RefreshVibrateButtonShow();
        // The device vibrates once as feedback, and only when vibration has just been turned on.
        if (GameManagerSGPP.gameManagerInstace.isVibrate)
        {
            Handheld.Vibrate();
        }
    }
    public void RefreshVibrateButtonShow()
    {
        vibratePic.SetActive(GameManagerSGPP.gameManagerInstace.isVibrate);
        // The flag is saved on every refresh, so this call also persists the current setting
        // whenever the display is synced.
        MainGameManager.SaveVibrate(GameManagerSGPP.gameManagerInstace.isVibrate);
    }

    public void OnHomeButtonClick()
    {
        GameManagerSGPP.gameManagerInstace.startPanel.gameObject.SetActive(true);
        GameManagerSGPP.gameManagerInstace.settingPanel.gameObject.SetActive(false);
        GameManagerSGPP.gameManagerInstace.gamePanel.gameObject.SetActive(false);
        GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[0]);
    }
    public void OnRestartButtonClick()
    {
        // All three panels are hidden first, which leaves DoGameStart to decide which ones to show
        // again.
        GameManagerSGPP.gameManagerInstace.startPanel.gameObject.SetActive(false);
        GameManagerSGPP.gameManagerInstace.settingPanel.gameObject.SetActive(false);
        GameManagerSGPP.gameManagerInstace.gamePanel.gameObject.SetActive(false);
        GameManagerSGPP.gameManagerInstace.DoGameStart();
        GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[0]);
    }
}
