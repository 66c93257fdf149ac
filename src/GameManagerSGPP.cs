/*
 * Central scene controller reached through the static gameManagerInstace; it links every panel and
 * the audio manager and holds the running score and the level target. Awake restores the vibrate
 * and sound settings, loads the stored level and moves the discs inward on tall screens.
 * DoGameStart resets a round and asks the game panel for its first piece. The game panel calls
 * DoGameOver when the level is passed or no placement is left. ShowPromptMessage shows a coloured
 * message that drifts upward and then hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameManagerSGPP : MonoBehaviour
{
	public float lastShowAdTime = 0;
	public Text promptText;
	/// <summary>
	/// Kept so a new prompt can stop the running one before the text is reused.
	/// </summary>
	Coroutine promptCoroutine;

	public bool isVibrate = true;
	public static GameManagerSGPP gameManagerInstace;
	public StartPanelSGPP startPanel;
	public SettingPanelSGPP settingPanel;
	public GameObject collectionPanel;
	public GameObject challegePanel;
	public GamePanelSGPP gamePanel;
	public GameOverPanelSGPP gameOverPanel;
	public AudioManagerSGPP audioManager;

    /// <summary>
    /// Raised and lowered by the game panel's animation coroutines while they run.
    /// </summary>
    public int animationCount;
	public int currentLevelScore;
	public int totalScore;
	
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// A later instance destroys the earlier one's whole GameObject and takes over the static
		// reference.
		if(gameManagerInstace == null)
		{
			gameManagerInstace = this;
		}
		else
		{
			DestroyImmediate(gameManagerInstace.gameObject);
			gameManagerInstace = this;
		}

		isVibrate = MainGameManager.IsOpenVibrate();
		settingPanel.RefreshVibrateButtonShow();

		gameManagerInstace.audioManager.isMute = !MainGameManager.GetSound();
		settingPanel.RefreshAudioButtonShow();

		CommonDefineSGPP.InitGameData();
		// Recomputed in DoGameStart, which rereads the stored level.
		currentLevelScore = CommonDefineSGPP.currentLevel * 10;

		// True for screens narrower than 9:16; at 1080×2340, 17280 < 21060, so discs 0 and 5 move
		// 80 units right and discs 2 and 3 move 80 units left.
		if(Screen.width * 16 < Screen.height * 9)
		{
			gamePanel.yuanPanList[0].transform.localPosition += new Vector3(80,0,0);
			gamePanel.yuanPanList[5].transform.localPosition += new Vector3(80,0,0);
			gamePanel.yuanPanList[2].transform.localPosition += new Vector3(-80,0,0);
			gamePanel.yuanPanList[3].transform.localPosition += new Vector3(-80,0,0);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	   
	}
	
	/// <summary>
	/// 执行游戏开始
	/// </summary>
	public void DoGameStart()
	{
		// The sprite set follows the parity of currentLevel as it stands before the reread below,
		// giving folder 0 or 1.
		gamePanel.SliceImageLoad(CommonDefineSGPP.currentLevel % 2);
		for (int i = 0; i < gamePanel.yuanPanList.Count; i++)
		{
			gamePanel.yuanPanList[i].SliceImageLoad(CommonDefineSGPP.currentLevel % 2);
		}

		gamePanel.gameObject.SetActive(true);
		CommonDefineSGPP.currentLevel = CommonDefineSGPP.GetCurrentLevel();
		gamePanel.currentLevelText.text = "等级: " + CommonDefineSGPP.currentLevel.ToString();
		currentLevelScore = CommonDefineSGPP.currentLevel * 10;
		totalScore = 0;
		gamePanel.currentScoreText.text = totalScore.ToString() + " / " + currentLevelScore.ToString();

		foreach (var yuanPan in gamePanel.yuanPanList)
		{
			foreach (var kuai in yuanPan.kuaiList)
			{
					kuai.gameObject.SetActive(false);
			}
		}
		
		// Seeds the next list with slice 0 so RandomKuai, which promotes next to current, has a
		// piece to hand out first.
		gamePanel.nextKuaiIndexList.Clear();
		gamePanel.nextKuaiIndexList.Add(0);
		gamePanel.RandomKuai();
	}

	public void DoGameOver()
	{
		if(isVibrate)
			Handheld.Vibrate();

		gameOverPanel.endScoreText.text = totalScore.ToString();
		gameOverPanel.ShowGameOverPanel();
	}

	public void ShowPromptMessage(string text,bool isError)
	{
		promptText.text = text;
		if(isError)
		{
			promptText.color = Color.red;
		}
		else
		{
			promptText.color = Color.green;
		}
		// Stops any running prompt so only one coroutine drives the text and the position restarts
		// at zero.
		if(promptCoroutine != null)
		{
			StopCoroutine(promptCoroutine);
		}
		promptCoroutine = StartCoroutine(ShowPrompt());
	}

	IEnumerator ShowPrompt()
	{
		promptText.gameObject.SetActive(true);
		promptText.transform.localPosition = Vector3.zero;
		float moveSpeed = 100;
		Vector3 targetPosition = new Vector3(0,200,0);
		// MoveTowards lands exactly on the target, so the loop ends; 200 units at 100 per second
		// take about two seconds.
		while (promptText.transform.localPosition != targetPosition)
		{
			promptText.transform.localPosition = Vector3.MoveTowards(promptText.transform.localPosition,targetPosition,moveSpeed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		promptText.gameObject.SetActive(false);
		promptCoroutine = null;
	}
}
