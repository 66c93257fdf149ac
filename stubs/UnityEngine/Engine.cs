// Stand-in for the Unity engine: time, screen, storage, assets, sound, web and the device.
// What a device, speaker, browser or scene load would do is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
	public static class Time
	{
		public const float deltaTime = 1f / 60;
		internal static double now;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static int sleepTimeout;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("[vibrate]");
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Console.WriteLine("[load scene] " + name);
		public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
	}

	public static class Debug
	{
#if DEBUG
		public const bool isDebugBuild = true;
#else
		public const bool isDebugBuild = false;
#endif

		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) => Host.clickedButton == text;
	}

	/// <summary>
	/// Ints in memory; Save writes them to PlayerPrefs.txt in the working directory, read back at first use.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs => prefs ??= File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static int GetInt(string key) => Prefs.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void Save() => File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
		public static void DeleteAll() => Prefs.Clear();
	}

	/// <summary>
	/// Loads Resources/&lt;path&gt;.png beside the program; null when there is no such file.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file))
			{
				return null;
			}
			Texture2D texture = Texture2D.Decode(File.ReadAllBytes(file));
			if (systemTypeInstance == typeof(Sprite))
			{
				return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
			}
			return texture;
		}
	}

	/// <summary>
	/// Pixels start at the bottom-left row.
	/// </summary>
	public class Texture2D : Object
	{
		public readonly int width, height;
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			}
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			pixels = (Color[])colors.Clone();
		}

		// Nothing to upload.
		public void Apply()
		{
		}

		internal static Texture2D Decode(byte[] png)
		{
			ImageResult image = ImageResult.FromMemory(png, ColorComponents.RedGreenBlueAlpha);
			Texture2D texture = new Texture2D(image.Width, image.Height);
			for (int i = 0; i < texture.pixels.Length; i++)
			{
				// The image's first row is its top one.
				int k = ((image.Height - 1 - i / image.Width) * image.Width + i % image.Width) * 4;
				texture.pixels[i] = new Color(image.Data[k] / 255f, image.Data[k + 1] / 255f, image.Data[k + 2] / 255f) { a = image.Data[k + 3] / 255f };
			}
			return texture;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip.name);
	}

	public class Canvas : Component
	{
	}

	public class Camera : Component
	{
	}

	public static class RectTransformUtility
	{
		// With no camera (an overlay canvas) the local point is the screen point less the rect's position.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = (Vector3)screenPoint - rect.position;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	/// <summary>
	/// A GET made when it is created; reading its result waits for the response.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			download = client.GetByteArrayAsync(url);
		}

		public string error
		{
			get
			{
				try
				{
					download.Wait();
					return null;
				}
				catch (Exception e)
				{
					return e.GetBaseException().Message;
				}
			}
		}

		public string text => Encoding.UTF8.GetString(download.Result);
		public Texture2D texture => Texture2D.Decode(download.Result);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Scenes are not written: the request is reported, nothing is loaded.
		public static void LoadScene(int sceneBuildIndex) => Console.WriteLine("[load scene] " + sceneBuildIndex);
	}
}
