/*
 * Runs the puzzle: a piece is one to four adjacent slices, with a preview of the next piece, and
 * the player drops it onto one of the discs in yuanPanList. Slices fit into the disc slots with
 * the same indices. RandomKuai moves the preview into the current piece, rolls a new preview,
 * plays the grow animation and checks for a pass or a dead end. KuaiMoveAnimation flies the slices
 * to the chosen disc; the piece either spins back when a slot is taken or fills the slots, scores
 * and calls RandomKuai again. Scores accumulate in the game manager's totalScore.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GamePanelSGPP : MonoBehaviour
{
	public List<PreYuanPanSGPP> yuanPanList = new List<PreYuanPanSGPP>();
	/// <summary>
	/// Movable slices indexed by slot; slot i here lines up with kuaiList[i] of every disc.
	/// </summary>
	public List<Transform> caoZuoKuaiList = new List<Transform>();
	
	public List<GameObject> nextKuaiList = new List<GameObject>();
	/// <summary>
	/// Slot indices of the piece being played; next holds the preview that RandomKuai promotes.
	/// </summary>
	public List<int> currentKuaiIndexList = new List<int>();
	public List<int> nextKuaiIndexList = new List<int>();
	
	public Text currentScoreText;
	public Text currentLevelText;
	public Text startCheckPointText;
	public Text endCheckPointText;
	public Slider gameLevelSlider;
	[HideInInspector]
	public int currentKuaiIndex;
	private int nextKuaiIndex;
	private int randomNum;
	private int sliceCount;
	private int sum;
	public GameObject pauseButton;

	public GameObject gameBg;
	private Image image;

	void Start () 
	{
		image = gameBg.GetComponent<Image>();
	}

	// Update is called once per frame
	void Update () 
	{
	   
	}
	
	public void SliceImageLoad(int fruitID)
	{
		for (int i = 0; i < caoZuoKuaiList.Count; i++)
		{
			// Loads the sprite for slot i from the Resources folder "SGPP/{fruitID}/{i}".
			Sprite tip = Resources.Load("SGPP/" + fruitID + "/" + i, typeof(Sprite)) as Sprite;
			caoZuoKuaiList[i].Find("Image").GetComponent<Image>().sprite = tip;
		}
	}
	
	public void RandomKuai()
	{
		foreach (var kuai in caoZuoKuaiList)
		{
			kuai.gameObject.SetActive(false);
		}
		
		currentKuaiIndexList.Clear();
		// The preview becomes the current piece before a new preview is rolled.
		currentKuaiIndexList.AddRange(nextKuaiIndexList);
		nextKuaiIndexList.Clear();
		nextKuaiIndex = CommonDefineSGPP.RandomInt(0,caoZuoKuaiList.Count-1);

	    // The draw is inclusive of 100, giving 101 outcomes: 85 give one slice, 10 give two, 4
	    // give three, 1 gives four. A draw of 100 matches no branch and keeps the previous
	    // sliceCount.
	    randomNum = CommonDefineSGPP.RandomInt(0,100);
	    if(0 <= randomNum && randomNum < 85)
	    {
			sliceCount = 0;
	    }
	    else if(85 <= randomNum && randomNum < 95)
	    {
				sliceCount = 1;
	    }
	    else if(95 <= randomNum && randomNum < 99)
	    {
				sliceCount = 2;
	    }
	    else if(99 <= randomNum && randomNum < 100)
	    {
				sliceCount = 3;
	    }
		
		// The piece is sliceCount + 1 adjacent slices that wrap past the last position to 0. Start
		// 6 with sliceCount 2 gives 6, 7, 0.
		for (int i = 0; i <= sliceCount; i++)
		{
			sum = nextKuaiIndex +  i;
			if(sum >= caoZuoKuaiList.Count)
			{
				sum = sum - caoZuoKuaiList.Count;
			}
			nextKuaiIndexList.Add(sum);
		}

		StartCoroutine(ShowCaoZuoKuaiAnimation());
		
		foreach (var go in nextKuaiList)
		{
			go.SetActive(false);
		}
		foreach (var i in nextKuaiIndexList)
		{
			// Preview objects are indexed by slot, so each slot needs a matching entry in
			// nextKuaiList.
			nextKuaiList[i].SetActive(true);
		}

		// Runs after the new piece is set, so the dead-end test uses the piece that the player is
		// about to place.
		CheckGameOver();
	}
	
	IEnumerator ShowCaoZuoKuaiAnimation()
	{
		GameManagerSGPP.gameManagerInstace.animationCount ++;
		float speed = 15;
		byte completeNum = 0;
		foreach (var i in currentKuaiIndexList)
		{
			caoZuoKuaiList[i].transform.localScale = Vector3.zero;
		}
		while (true)
		{
			foreach (var i in currentKuaiIndexList)
			{
				caoZuoKuaiList[i].gameObject.SetActive(true);
				caoZuoKuaiList[i].transform.localScale = Vector3.MoveTowards(caoZuoKuaiList[i].transform.localScale,Vector3.one,speed * Time.deltaTime);
				if(caoZuoKuaiList[i].transform.localScale == Vector3.one)
				{
					completeNum ++;
				}
			}
			
			if(completeNum == currentKuaiIndexList.Count)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		GameManagerSGPP.gameManagerInstace.animationCount --;
	}
	
	/// <summary>
	/// Checks a pass first: once totalScore reaches currentLevelScore, the level is passed even if
	/// moves remain.
	/// </summary>
	void CheckGameOver()//检查可用性
	{
		Debug.Log("CheckGameOver" + GameManagerSGPP.gameManagerInstace.totalScore + "," + GameManagerSGPP.gameManagerInstace.currentLevelScore);
		
		if(GameManagerSGPP.gameManagerInstace.totalScore >= GameManagerSGPP.gameManagerInstace.currentLevelScore)
		{
			CommonDefineSGPP.PassLevel();
			GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[3]);
			GameManagerSGPP.gameManagerInstace.DoGameOver();
			return;
		}
		
		foreach (var yuanpan in yuanPanList)
		{
			int canMoveCount = 0;
			foreach (var i in currentKuaiIndexList)
			{
				if(yuanpan.kuaiList[i].gameObject.activeSelf == false)
				{
					canMoveCount ++;
				}
			}
			// A disc is playable only when every slot of the current piece is empty there; one
			// playable disc keeps the game going.
			if(canMoveCount == currentKuaiIndexList.Count)//有一个可用就返回，否则结束
			{
				return;
			}
		}
		// Reached only when no disc can take the piece, so the round ends as a loss.
		CommonDefineSGPP.isLevelPass = false;
		GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[4]);
		GameManagerSGPP.gameManagerInstace.DoGameOver();
	}
	
	public void StartKuaiMove(PreYuanPanSGPP yuanPan)
	{
		StartCoroutine(KuaiMoveAnimation(yuanPan));
	}

	
	/// <summary>
	/// Moves each slice toward the world position of the same slot on the target disc at 3000 units
	/// per second until all are within 0.001.
	/// </summary>
	IEnumerator KuaiMoveAnimation(PreYuanPanSGPP yuanPan)
	{
		GameManagerSGPP.gameManagerInstace.animationCount ++;
		float speed = 3000;
		while (true)
		{
			int moveComplete = 0;
			foreach (var i in currentKuaiIndexList)
			{
				Transform caoZuo = caoZuoKuaiList[i];
				Vector3 targetPosition = yuanPan.kuaiList[i].position;
				caoZuo.position = Vector3.MoveTowards(caoZuo.position,targetPosition,speed * Time.deltaTime);
				if(Vector3.Distance(caoZuo.position,targetPosition) < 0.001f)
				{
					moveComplete ++;
				}
			}
			if(moveComplete == currentKuaiIndexList.Count)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		
		// Occupancy is checked only after the flight, so a blocked drop still animates to the disc
		// first.
		bool isOccupied = false;//目标位置是否已被占用
		foreach (var i in currentKuaiIndexList)
		{
			if(yuanPan.kuaiList[i].gameObject.activeSelf)
			{
				isOccupied = true;
				break;
			}
		}
		foreach (var i in currentKuaiIndexList)
		{
			// Returns the slices to their home position, which is needed both for the spin-back
			// and for hiding them after a placement.
			caoZuoKuaiList[i].localPosition = Vector3.zero;
		}
		if(isOccupied)
		{
			StartCoroutine(KuaiBackAnimation());
		}
		else
		{
			foreach (var i in currentKuaiIndexList)
			{
				Transform caoZuo = caoZuoKuaiList[i];
				// Placement shows the disc's own slot objects and hides the movable copy.
				yuanPan.kuaiList[i].gameObject.SetActive(true);
				caoZuo.gameObject.SetActive(false);
			}
			GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[1]);
			DoPlayerScore(yuanPan);
			GameManagerSGPP.gameManagerInstace.gamePanel.RandomKuai();
		}
		GameManagerSGPP.gameManagerInstace.animationCount --;
	}

	/// <summary>
	/// Spins the returned slices a full turn at 1500 degrees per second, about 0.24 s, then snaps
	/// them back to zero rotation.
	/// </summary>
	IEnumerator KuaiBackAnimation() 
	{
		GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[2]);
		GameManagerSGPP.gameManagerInstace.animationCount ++;
		float speed = 1500;
		float sumRotateAngle = 0;
		float rotateOnce = 0;
		while (true)
		{
			rotateOnce = Time.deltaTime * speed;
			sumRotateAngle += rotateOnce;
			foreach (var i in currentKuaiIndexList)
			{
				Transform caoZuo = caoZuoKuaiList[i];
				caoZuo.Rotate(new Vector3(0,0,rotateOnce));
				if(sumRotateAngle >= 360)
				{
					caoZuo.rotation = Quaternion.Euler(Vector3.zero);
				}
			}
			
			if(sumRotateAngle >= 360)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		GameManagerSGPP.gameManagerInstace.animationCount --;
	}
	
	/// <summary>
	/// Base score is the number of slices placed. A disc that becomes full adds its slot count and
	/// also counts the active slots of its two neighbours, which wrap around the list. Example: two
	/// slices complete an 8-slot disc whose previous neighbour has 3 active slots and whose next
	/// has 0; the disc shows 10 and totalScore grows by 13.
	/// </summary>
	void DoPlayerScore(PreYuanPanSGPP yuanPan)
	{
	    int score = currentKuaiIndexList.Count;
        int preScore = 0; 
        int nextScore = 0; 

		bool isFull = true;
		foreach (var kuai in yuanPan.kuaiList)
		{
			if(kuai.gameObject.activeSelf == false)
			{
				isFull = false;
				break;
			}
		}
		if(isFull)
		{
			yuanPan.ResTexShow();
			yuanPan.PlayFullAnimation();
			score += yuanPan.kuaiList.Count;
			// Neighbours are found from the disc's yuanpanNum, so it has to match its position in
			// yuanPanList.
			int prePanIndex = yuanPan.yuanpanNum - 1;
			if(prePanIndex == -1)
			{
				prePanIndex = yuanPanList.Count - 1;
			}
			int nextPanIndex = yuanPan.yuanpanNum + 1;
			if(nextPanIndex == yuanPanList.Count)
			{
				nextPanIndex = 0;
			}
			foreach (var kuai in yuanPanList[prePanIndex].kuaiList)
			{
				if(kuai.gameObject.activeSelf)
				{
					preScore ++;
				}
			}
			if(preScore > 0)
			{
				yuanPanList[prePanIndex].ResTexShow();
				yuanPanList[prePanIndex].PlayScoreTextAnimation(preScore);
				yuanPanList[prePanIndex].PlayFullAnimation();
			}
			foreach (var kuai in yuanPanList[nextPanIndex].kuaiList)
			{
				if(kuai.gameObject.activeSelf)
				{
					nextScore ++;
				}
			}
			if(nextScore > 0)
			{
				yuanPanList[nextPanIndex].ResTexShow();
				yuanPanList[nextPanIndex].PlayFullAnimation();
				yuanPanList[nextPanIndex].PlayScoreTextAnimation(nextScore);
			}
			GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[5]);
		}
		yuanPan.PlayScoreTextAnimation(score);
		GameManagerSGPP.gameManagerInstace.totalScore += score + preScore + nextScore;
		currentScoreText.text = GameManagerSGPP.gameManagerInstace.totalScore.ToString() + " / " + GameManagerSGPP.gameManagerInstace.currentLevelScore.ToString();
	}

	public void OnPauseButtonClick()
	{
		GameManagerSGPP.gameManagerInstace.settingPanel.ShowPanel(true) ;
		GameManagerSGPP.gameManagerInstace.audioManager.PlayAudioClip(GameManagerSGPP.gameManagerInstace.audioManager.audioClip[0]);
	}
}
