/*
 * Shows a recommended game with its icon and name, loaded once from a remote list and shared by
 * every instance through static fields. The first Start downloads the list and then one icon per
 * entry. Later Starts reuse the list. A click opens the entry's Android link and logs an analytics
 * event; closing hides the panel for the rest of the session.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TuiJianData
{
    public string gameName;
    public Sprite gameIcon;
    public string appstoreUrl;
    public string androidUrl;
}

public class TuiJianGame : MonoBehaviour
{
    public Image gameIcon;
    public Text gameName;
    /// <summary>
    /// Null means no download has started yet; once created, even if empty, later instances skip
    /// the download.
    /// </summary>
    private static List<TuiJianData> tuiJianList = null;
    private TuiJianData currentTuiJianData;
    /// <summary>
    /// Static, so one close hides the recommendation for every later instance until the app
    /// restarts.
    /// </summary>
    private static bool isCloseTuiJian = false;


    void Start()
    {
        // Stays hidden until data is ready, so a failed download leaves nothing shown.
        gameIcon.gameObject.SetActive(false);
        gameName.transform.parent.gameObject.SetActive(false);
        if (tuiJianList == null)
        {
            StartCoroutine(LoadTuiJian());
        }
        else
        {
            ShowTuiJianGame();
        }
    }

    void Update()
    {

    }

    private void ShowTuiJianGame()
    {
        if (isCloseTuiJian==true || tuiJianList.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        gameIcon.gameObject.SetActive(true);
        gameName.transform.parent.gameObject.SetActive(true);
        // Picks one entry at random; RandomInt is inclusive, hence Count - 1.
        this.currentTuiJianData = tuiJianList[CommonDefineSGPP.RandomInt(0, tuiJianList.Count - 1)];
        this.gameIcon.sprite = currentTuiJianData.gameIcon;
        this.gameName.text = currentTuiJianData.gameName + "已上线\r\n<点击下载>";
    }

    private IEnumerator LoadTuiJian()
    {
        string url = "http://recommend.game-host.example:8080/TuiJian/mzdx.txt";
        WWW www = new WWW(url);
        yield return www;

        // Created before the error check, so a failed download leaves an empty list and later
        // Starts hide the panel.
        tuiJianList = new List<TuiJianData>();

        if (www.error == null)
        {
            // Each non-empty CRLF-separated line is read as name, icon file, App Store link,
            // Android link, split on commas.
            List<string> allNoteStrings = new List<string>(www.text.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries));
            foreach (var oneNoteString in allNoteStrings)
            {
                TuiJianData tuiJianData = new TuiJianData();
                string[] noteData = oneNoteString.Split(',');
                // A line with fewer than four comma-separated fields throws here and ends the
                // coroutine before the panel is shown.
                tuiJianData.gameName = noteData[0];
                string iconString = noteData[1];
                tuiJianData.appstoreUrl = noteData[2];
                tuiJianData.androidUrl = noteData[3];
                url = "http://recommend.game-host.example:8080/TuiJian/" + iconString;
                www = new WWW(url);
                yield return www;
                // When an icon fails to load, the entry is still added with a null sprite.
                if (www.error == null)
                {
                    Texture2D tex = www.texture;
                    tuiJianData.gameIcon = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }
                tuiJianList.Add(tuiJianData);
            }
            ShowTuiJianGame();
        }
    }

    public void OnTuiJianClick()
    {
        MainGameManager.gameManagerInsta.PlayButtonAudio();
        // Always opens the Android link, whatever the platform.
        Application.OpenURL(currentTuiJianData.androidUrl);
        Umeng.Analytics.Event("999");

        gameObject.SetActive(false);
    }

    public void OnCloseTuiJianClick()
    {
        MainGameManager.gameManagerInsta.PlayButtonAudio();
        isCloseTuiJian = true;
        gameObject.SetActive(false);
    }
}
