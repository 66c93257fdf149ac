/*
 * End-of-round panel: it shows a pass or fail message for a second, then after a half-second gap
 * shows the game-over controls and requests an ad. Its buttons either restart the round through
 * the game manager or return to the start panel, each with the click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameOverPanelSGPP : MonoBehaviour
{
	public GameObject gameOverObject;
	public Text endText;
	public Text endScoreText;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	   
	}
	
	public void OnContinueButtonClick()
	{
		// The panel is hidden before DoGameStart runs, so the restarted round is not covered.
		gameObject.SetActive(false);
		GameManagerSGPP.gameManagerInstace.DoGameStart();
        GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[0]);
	}
	
	public void OnHomeButtonClick()
	{
		gameObject.SetActive(false);
		GameManagerSGPP.gameManagerInstace.gamePanel.gameObject.SetActive(false);
		GameManagerSGPP.gameManagerInstace.startPanel.gameObject.SetActive(true);
        GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[0]);
	}

	public void ShowGameOverPanel()
	{
		gameObject.SetActive(true);
		StartCoroutine(GameOverPanelRule());
	}

    IEnumerator GameOverPanelRule()
    {
		EndTextShow();
    	gameOverObject.SetActive(false);
    	yield return new WaitForSeconds(1);
		endText.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.5f);
    	gameOverObject.SetActive(true);
        MainGameManager.ShowAd();
    }

	void EndTextShow()
	{
		endText.gameObject.SetActive(true);
		// Chooses the message from the flag that the game panel set just before calling
		// DoGameOver.
		if(CommonDefineSGPP.isLevelPass)
		{
			endText.color = Color.green;
			endText.text = "升级!！!";
		}
		else
		{
			endText.color = Color.red;
			endText.text = "没有可用移动位置！";
		}
	}
}
