/*
 * Holds the game's static shared state and helpers: best score, play count and current level kept
 * in PlayerPrefs, plus random, string-encoding, hashing and number-formatting utilities.
 * InitGameData loads the stored level into currentLevel. SaveCurrentLevel writes it back.
 * PassLevel stores the next level and sets isLevelPass, which the game-over panel reads. The
 * random helpers all build on RandomInt: RandomHit compares a draw from 1 to 1,000,000 against
 * scaled rates, and RandomWeightHit turns an integer range into a rate array for it. EnCrypt XORs
 * with a repeating key and writes each byte as three decimal digits; DeCrypt undoes the digit step
 * and XORs again.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
public class CommonDefineSGPP
{
	public const string BestScoreKey = "BestScoreKeySGPP";
    private const string GameCountKey = "GameCountKeySGPP";
	private const string CurrentLevelKey = "CurrentLevelKeySGPP";
	/// <summary>
	/// In-memory level used for display and the score target; it only changes when InitGameData or
	/// a caller rereads PlayerPrefs.
	/// </summary>
	public static int currentLevel;
	/// <summary>
	/// Set true by PassLevel and false by the panel's no-move check; the game-over text picks its
	/// message from it.
	/// </summary>
	public static bool isLevelPass = false;
	public const int GameLevelCount = 100;

    /// <summary>
    /// 初始化游戏数据
    /// </summary>
	public static void InitGameData()
	{
		currentLevel = GetCurrentLevel();
	}

	/// <summary>
	/// Falls back to 0 when nothing has been saved yet.
	/// </summary>
	public static int GetBestSocre()
	{
		if(PlayerPrefs.HasKey(BestScoreKey))
		{
			return PlayerPrefs.GetInt(BestScoreKey);
		}
		return 0;
	}
	
	public static void SaveBestScore(int score)
	{
		// Writes only a strictly higher score, so an equal score causes no write.
		if(score > GetBestSocre())
		{
			PlayerPrefs.SetInt(BestScoreKey,score);
			PlayerPrefs.Save();
		}
	}

    public static int GetGameCount()
	{
		if(PlayerPrefs.HasKey(GameCountKey))
		{
			return PlayerPrefs.GetInt(GameCountKey);
		}
		return 0;
	}
	
	public static void SaveGameCount()
	{
		// Reads the stored count and adds one, so the first call stores 1.
		PlayerPrefs.SetInt(GameCountKey,GetGameCount()+1);
		PlayerPrefs.Save();
	}

    public static int GetCurrentLevel()
	{
		if(PlayerPrefs.HasKey(CurrentLevelKey))
		{
			return PlayerPrefs.GetInt(CurrentLevelKey);
		}
		// A fresh install starts at level 1.
		return 1;
	}

	public static void SaveCurrentLevel()
	{
		PlayerPrefs.SetInt(CurrentLevelKey,currentLevel);
		PlayerPrefs.Save();
	}

	public static void PassLevel()
	{
		Debug.Log("PassLevel:" + currentLevel);
		// Stores currentLevel + 1 but leaves currentLevel itself unchanged and calls no Save;
		// DoGameStart picks the new value up through GetCurrentLevel.
		PlayerPrefs.SetInt(CurrentLevelKey,currentLevel+1);
		isLevelPass = true;
	}
	

	/// <summary>
	/// 将屏幕位置转换到Canvas本地坐标
	/// </summary>
	/// <param name="canvas">Canvas.</param>
	/// <param name="screenPosition">Screen position.</param>
	public static Vector3 GetCanvasPosition(Canvas canvas, Vector3 screenPosition)
	{        
		Vector2 localVector = Vector2.one;
		// A null camera is what RectTransformUtility expects for a Screen Space Overlay canvas.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, screenPosition, null, out localVector);
		return localVector;
	}
	
	//生成min到max之间的随机数
	public static int RandomInt(int min, int max)
	{
		// Both ends are inclusive because max + 1 is passed as the exclusive bound, so
		// RandomInt(0, 3) yields 0 to 3. Each call builds a new Random seeded from a fresh GUID
		// hash.
		return new System.Random(Guid.NewGuid().GetHashCode()).Next(min, max + 1);
	}

	/// <summary>
	/// Randoms the hit.
	/// </summary>
	/// <returns><c>true</c>, if hit was randomed, <c>false</c> otherwise.</returns>
	/// <param name="rate">Rate.</param>
	public static bool RandomHit(float rate)
	{
		int total = 1000000;
		// Hits when the draw is at most rate × 1,000,000; rate 0.25 hits for draws 1 to 250,000, a
		// 25% chance.
		if (RandomInt(1, total) <= rate * total)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 随机命中
	/// </summary>
	/// <returns>返回命中ID,从0计数</returns>
	/// <param name="rates">Rates.</param>
	public static int RandomHit(double[] rates)
	{
		int total = 1000000;
		int randomNum = RandomInt(1, total);
		int temp = 0;
		for (int i = 0;i < rates.Length;i++ )
		{
			// Compares against cumulative thresholds: with rates {0.2, 0.5}, a draw of 300000
			// fails index 0 (200000), then temp becomes 200000 and 300000 ≤ 700000 returns 1.
			if(randomNum <= rates[i] * total + temp)
			{
				return i;
			}
			else
			{
				temp = (int)(temp + rates[i] * total);
			}
		}
		// A draw beyond the summed rates, possible when they total less than 1, falls back to
		// index 0.
		return 0;
	}

	/// <summary>
	/// 在指定区间中随机一个值，越小几率越高
	/// </summary>
	/// <param name="min"></param>
	/// <param name="max"></param>
	/// <param name="weight"></param>
	/// <returns></returns>
	public static int RandomWeightHit(int min,int max,float weight = 1)
	{
		long randomTotal = 0;
		for (int i = min;i <= max;i++)
		{
			randomTotal += (long)Math.Pow(i,weight);
		}
		double[] rates = new double[max - min + 1];
		for (int i = min;i <= max;i++)
		{
			// Stored in reverse so the largest weight sits at index 0: for min 1, max 3, weight 1
			// the total is 6 and rates are {3/6, 2/6, 1/6}, so index 0 maps back to value 1 with
			// half the chance.
			rates[max - i] = Math.Pow(i,weight) / randomTotal;
		}
		return RandomHit(rates) + min;
	}

	private static string XOR(string strSource, string key)   
	{  
		byte[] baKey = Encoding.Unicode.GetBytes(key);    
		byte[] baSource = Encoding.Default.GetBytes(strSource);    
		for (int i = 0; i < baSource.Length; i++)   
		{        
			// The key bytes repeat across the source; an empty key makes the modulo divide by zero
			// and throws.
			baSource[i] = (byte)(baSource[i] ^ baKey[i % baKey.Length]);    
		}    
		return Encoding.Default.GetString(baSource);  
	}  
	
	//加密
	public static string EnCrypt(string strSource, string key)   
	{
		// 1. XOR操作  
		string strXOR = XOR(strSource, key);    
		
		// 2. 将字符串转换为字节数组   
		byte[] baSource = Encoding.Default.GetBytes(strXOR);   
		
		// 3. 转码，每个byte转换成3位十进制字符  
		string strDest = string.Empty;   
		foreach (byte bTemp in baSource)  
		{  
			// Each byte becomes exactly three digits, for example 7 as "007", so the output length
			// is three times the byte count.
			strDest += string.Format("{0:D3}", bTemp);     
		}    
		return strDest;
	}
	
	//解密  
	public static string DeCrypt(string strDest, string key)  
	{
		// 0. 加密结果应该是3的倍数  
		if (strDest.Length % 3 != 0)     
		{         
			// Any length that is not a multiple of three cannot come from EnCrypt and yields an
			// empty string.
			return string.Empty;     
		}  
		
		// 1. 加密的相反操作，从字符串，每3个转为一个byte  
		int iTemp = strDest.Length / 3;    
		byte[] baSource = new byte[iTemp];  
		for (int i = 0; i < iTemp; i++)   
		{  
			// Convert.ToByte throws on a group above 255 or one that is not made of digits.
			baSource[i] = Convert.ToByte(strDest.Substring(i * 3, 3));  
		}    
		// 2. XOR操作  
		return XOR(Encoding.Default.GetString(baSource), key);   
	}
	
	/// <summary>
	/// MD5加密
	/// </summary>
	public static string MD5Code(string text)
	{
		MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
		byte[] md5bytes = md5CSP.ComputeHash(Encoding.UTF8.GetBytes(text));
		// Strips BitConverter's dashes, giving 32 uppercase hex characters.
		return BitConverter.ToString(md5bytes).Replace("-", "");
	}

	/// <summary>
	/// 将long型转成带万的字符串
	/// </summary>
	/// <param name="number"></param>
	/// <returns></returns>
	public static string NumberToString(long number)
	{
		string str = number.ToString();
		if(number >= 10000)
		{
			// Splits on units of 10,000: 123456 gives 12 and 3456, shown as "12万3456"; 120005
			// gives "12万0005" because of the four-digit padding, and 120000 gives just "12万".
			// Values below 10,000, including negatives, keep their plain ToString form.
			int wan = (int)(number / 10000);
			int gewei = (int)(number % 10000);
			str = wan + "万";
			if(gewei != 0)
			{
				str += gewei.ToString("0000");
			}
		}
		return str;
	}
}
