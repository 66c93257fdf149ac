/*
 * Cuts a fruit picture into 50×50 tiles that cover a disc and then shrink away as a blind reveal,
 * and animates the disc when it is clicked. SliceImageLoad fills the kuaiList images and loads the
 * full picture into resTexture, then TuXingQiePian rebuilds the tile set in baiyeList under a
 * fresh parent on the game panel. ResTexShow later shows those tiles and starts ShowBaiYeChuang to
 * shrink them out. A click pulses the disc and, unless the game manager reports running
 * animations, hands this disc to the game panel's StartKuaiMove. The pulse and the score popup
 * each keep one coroutine handle, so a new call replaces the running one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PreYuanPanSGPP : MonoBehaviour
{
    public byte yuanpanNum;
    /// <summary>
    /// Order matters: element i gets the sprite stored at index i under the fruit's resource
    /// folder.
    /// </summary>
    public List<Transform> kuaiList = new List<Transform>();
    /// <summary>
    /// Tiles made by the last TuXingQiePian call; they all share one parent object, which is
    /// destroyed along with them on the next cut.
    /// </summary>
    private List<Transform> baiyeList = new List<Transform>();
    public Text scoreText;

    /// <summary>
    /// Handles of the running pulse and score coroutines, kept so that a new call can stop the old
    /// one first.
    /// </summary>
    private Coroutine kuaiScaleCoroutine, scoreTextCoroutine;

    /// <summary>
    /// Full picture for the current fruit; SliceImageLoad sets it and TuXingQiePian reads it, so a
    /// cut must come after a load.
    /// </summary>
    private Texture2D resTexture;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SliceImageLoad(int fruitID)
    {
        for (int i = 0; i < kuaiList.Count; i++)
        {
            // Paths take the form SGPP/<fruitID>/<i>, so fruitID 3 with four pieces loads SGPP/3/0
            // through SGPP/3/3; asset 8 in the same folder is the whole picture.
            Sprite spr = Resources.Load("SGPP/" + fruitID + "/" + i, typeof(Sprite)) as Sprite;
            kuaiList[i].GetComponent<Image>().sprite = spr;
        }
        resTexture = Resources.Load("SGPP/" + fruitID + "/" + 8, typeof(Texture2D)) as Texture2D;
		TuXingQiePian();
    }
	
	//切图
	public void TuXingQiePian()
    {
	    // Tiles from the previous fruit are destroyed, with their textures, sprites and parent,
	    // before new ones are built.
	    foreach (Transform t in baiyeList)
	    {
	        Sprite tileSprite = t.GetComponent<Image>().sprite;
	        // Each tile owns the Texture2D and Sprite made for it in the loop below, so both are
	        // destroyed explicitly; destroying the GameObject alone would not release them.
	        Destroy(tileSprite.texture);
	        Destroy(tileSprite);
	        Destroy(t.gameObject);
	    }
	    if (baiyeList.Count > 0)
	    {
	        // Destroy takes effect at the end of the frame, so baiyeList[0].parent can still be
	        // read here even though its children are already queued for destruction.
	        Destroy(baiyeList[0].parent.gameObject);
	    }
	    baiyeList.Clear();
	    GameObject fatherObj = new GameObject();
	    fatherObj.transform.parent = GameManagerSGPP.gameManagerInstace.gamePanel.transform; //设置父物体
		
		// The tile size is fixed and the counts round up, so a 120×100 picture gives 3 columns
		// (ceil of 2.4) and 2 rows, and the last column is only partly covered by the picture.
		int tileW =50;
        int tileH = 50;

		 //计算x轴上的分割个数
        int xCount = (int)Mathf.Ceil((float)resTexture.width / tileW); //Ceil()向上取整
        //计算y轴上的分割个数
        int yCount = (int)Mathf.Ceil((float)resTexture.height / tileH);
		
		 for (int x = 0; x < xCount; x++)
        {
            for (int y = 0; y < yCount; y++)
            {
                //创建texture汇总，并从原图中截取对应索引的小图，赋值到这个texture上
                Texture2D tileTexture = new Texture2D(tileW, tileH);
                // Edge tiles are clipped to the picture: for a width of 120, the tile at x = 2
                // starts at 100, so its width becomes 120 − 100 = 20.
                int tempTileW = tileW;
                int tempTileH = tileH;
                //如果要截取的宽度+截取起点x超过原图宽度
                if (x * tileW + tempTileW > resTexture.width)
                {
                    tempTileW = resTexture.width - x * tileW; //有效截取宽度 = 原图宽度 - 截取起点
                }
                if (y * tileH + tempTileH > resTexture.height)
                {
                    tempTileH = resTexture.height - y * tileH;
                }
                //获取原图的一个矩形框里面的像素
                Color[] colors = resTexture.GetPixels(x * tileW, //截取起点像素x坐标
                                                                y * tileH, //截取起点像素y坐标
                                                                tempTileW, //x方向上的宽度
                                                                tempTileH); //y方向上的高度
                // The buffer always holds a full 50×50 tile; any pixel not copied below keeps the
                // default Color, which is transparent black.
                Color[] tempColors = new Color[(tileW * tileH)];
                if (colors.Length == tempColors.Length) //如果有效截取长方形与图片大小一样，说明是从左下角开始截取
                {
                    tempColors = colors;
                }
                else
                {
                    // GetPixels packs the clipped block with a row stride of tempTileW, while the
                    // tile uses a stride of tileW: for a 20-wide block, source index j*20+i lands
                    // at j*50+i, which leaves the right 30 pixels of each row empty.
                    for (int j = 0; j < tempTileH; j++)
                    {
                        for (int i = 0; i < tempTileW; i++)
                        {
                            //从原图像素中的截取框里面的索引
                            int index1 = (j * tempTileW + i);
                            //将索引对应的像素转移到临时颜色数组中
                            //框模型的是从左下角开始，所以y应该乘以宽度；而像素获取是从左上角开始，所以要乘以截取宽度。
                            int index2 = (j * tileW + i);
                            tempColors[index2] = colors[index1];
                        }
                    }
                }
                //将计算好的颜色赋值到临时创建texture2d上
                tileTexture.SetPixels(tempColors);
                // Apply uploads the SetPixels changes to the GPU; without it the new pixels would
                // not be drawn.
                tileTexture.Apply();
                //创建瓦片游戏物体
                GameObject piece = new GameObject();
                // Tiles start inactive and stay hidden until ResTexShow turns them on.
                piece.SetActive(false);
                piece.transform.parent = fatherObj.transform;
                piece.AddComponent<Image>();
                // Every tile, clipped or not, is sized 50×50, and the transparent padding keeps
                // the grid regular.
                piece.GetComponent<RectTransform>().sizeDelta = new Vector2(tileTexture.width, tileTexture.height); //设置瓦片图大小
                piece.GetComponent<Image>().sprite = Sprite.Create(tileTexture, new Rect(0, 0, tileTexture.width, tileTexture.height), Vector2.zero); //为每个图块创建使用的sprite
                // Tile centres sit 50 units apart in the parent's space, and the name records the
                // grid cell as "x,y".
                piece.transform.localPosition = new Vector3(x * tileW, y * tileH, 0);

                piece.name = x + "," + y;
                baiyeList.Add(piece.transform);
            }
        }
		
		//设置对齐，找出切割的图片左下角中心点
		fatherObj.transform.localPosition = new Vector3(transform.localPosition.x - resTexture.width / 2 + tileW/2, transform.localPosition.y - resTexture.height / 2 + tileH /2, 0);
		
		// The line above centres the grid on this disc: for a 120×100 picture the parent sits at
		// the disc's x − 60 + 25 and y − 50 + 25, so the first tile's lower-left corner meets the
		// picture's lower-left corner. Scale is reset because assigning transform.parent keeps the
		// world scale.
		fatherObj.transform.localScale = Vector3.one;
		
	}
	
	//显示图像+显示百叶窗
	public void ResTexShow()
	{
	    // Scale is reset before each reveal because the previous ShowBaiYeChuang left every tile
	    // at zero.
	    foreach (Transform t in baiyeList)
	    {
	        t.localScale = Vector3.one;
	        t.gameObject.SetActive(true);
	    }
	    StartCoroutine(ShowBaiYeChuang());
	}
	
    public IEnumerator ShowBaiYeChuang()
    {
        // MoveTowards limits each step by vector length, so going from (1,1,1) to zero covers
        // about 1.73 units and takes roughly 0.87 s at 2 per second.
        float speed = 2f; //每秒移动速度
        while (true)
        {
            foreach (Transform t in baiyeList)
            {
                t.localScale = Vector3.MoveTowards(t.localScale, Vector3.zero, speed * Time.deltaTime);
            }

            // All tiles start at the same scale and move by the same step, so the first tile
            // stands for the whole set; this needs at least one tile, so a cut must have run
            // first.
            if (baiyeList[0].localScale == Vector3.zero)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        foreach (Transform t in baiyeList)
        {
            // Fully shrunk tiles are deactivated so they stay hidden until the next ResTexShow.
            t.gameObject.SetActive(false);
        }
    }

    public void OnYuanPanClick()
    {
        if (kuaiScaleCoroutine != null)
        {
            StopCoroutine(kuaiScaleCoroutine); //使用这个协程要暂停先，再进行下面的执行
            transform.localScale = Vector3.one; //这样设置可以让这个圆盘放大缩小不闪烁
        }
        kuaiScaleCoroutine = StartCoroutine(KuaiScaleAnimation(GameManagerSGPP.gameManagerInstace.gamePanel.currentKuaiIndex));

        // The pulse plays on every click, but the move request is dropped while the game manager
        // counts any animation as running.
        if (GameManagerSGPP.gameManagerInstace.animationCount > 0)
        {
            return;
        }
        GameManagerSGPP.gameManagerInstace.gamePanel.StartKuaiMove(this);
    }
    IEnumerator KuaiScaleAnimation(int currentKuaiIndex)
    {

        // Shrinks to half size and back again: each leg spans about 0.87 units of vector length,
        // so at 7 per second the whole pulse lasts roughly 0.25 s.
        float speed = 7f; //每秒缩放比例
        Vector3 targetScale = Vector3.one * 0.5f; //乘以0.5缩小的比例
        while (true)
        {
            transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, speed * Time.deltaTime);
            // Exact equality works here because MoveTowards returns the target itself once the
            // remaining distance fits within one step.
            if (transform.localScale == targetScale)
            {
                if (targetScale == Vector3.one)
                {
                    break;
                }
                targetScale = Vector3.one;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void PlayScoreTextAnimation(int score)
    {
        if (scoreTextCoroutine != null)
        {
            // A new score restarts the popup from its starting position instead of waiting behind
            // the running one.
            StopCoroutine(scoreTextCoroutine);
        }
        scoreTextCoroutine = StartCoroutine(ScoreTextAnimation(score));
    }

    IEnumerator ScoreTextAnimation(int score)
    {
        Vector3 targetPosition = new Vector3(0, 150, 0);
        Vector3 targetScale = Vector3.one * 1.2f;
        // The text rises 150 units at 500 per second, about 0.3 s, while the scale reaches 1.2
        // after about 0.09 s and then holds; only the position decides when the loop ends.
        float moveSpeed = 500f;
        float scaleSpeed = 4f;

        scoreText.text = "+" + score;
        scoreText.gameObject.SetActive(true);
        scoreText.transform.localPosition = Vector3.zero;
        scoreText.transform.localScale = Vector3.one;

        while (true)
        {
            scoreText.transform.localPosition = Vector3.MoveTowards(scoreText.transform.localPosition, targetPosition, moveSpeed * Time.deltaTime);
            scoreText.transform.localScale = Vector3.MoveTowards(scoreText.transform.localScale, targetScale, scaleSpeed * Time.deltaTime);

            if (scoreText.transform.localPosition == targetPosition)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        // After a 0.2 s pause the text is hidden and the handle cleared, so the next call has
        // nothing to stop.
        yield return new WaitForSeconds(0.2f);
        scoreText.gameObject.SetActive(false);
        scoreTextCoroutine = null;
    }

    //整圆动画
    public void PlayFullAnimation()
    {
        // Only the kuaiList pieces are hidden; the tiles and the disc itself are left as they are.
        foreach (Transform t in kuaiList)
        {
            t.gameObject.SetActive(false);
        }
    }


}
