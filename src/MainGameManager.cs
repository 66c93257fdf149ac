using UnityEngine;

/// <summary>
/// The game collection's manager: the members the SGPP scripts call.
/// </summary>
public class MainGameManager : MonoBehaviour
{
	private const string VibrateKey = "VibrateKey";
	private const string SoundKey = "SoundKey";
	public static MainGameManager gameManagerInsta;
	public AudioSource audioSource;
	public AudioClip buttonClip;

	void Awake()
	{
		gameManagerInsta = this;
	}

	/// <summary>
	/// Vibration is on when no choice has been saved yet.
	/// </summary>
	public static bool IsOpenVibrate()
	{
		if(PlayerPrefs.HasKey(VibrateKey))
		{
			return PlayerPrefs.GetInt(VibrateKey) == 1;
		}
		return true;
	}

	public static void SaveVibrate(bool isOpen)
	{
		PlayerPrefs.SetInt(VibrateKey,isOpen ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sound is on when no choice has been saved yet.
	/// </summary>
	public static bool GetSound()
	{
		if(PlayerPrefs.HasKey(SoundKey))
		{
			return PlayerPrefs.GetInt(SoundKey) == 1;
		}
		return true;
	}

	public static void SaveSound(bool isOpen)
	{
		PlayerPrefs.SetInt(SoundKey,isOpen ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void ShowAd()
	{
		Ads.Interstitial.Show();
	}

	public void PlayButtonAudio()
	{
		if(GetSound())
		{
			audioSource.PlayOneShot(buttonClip);
		}
	}
}
