using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts each test from clean prefs and reads what the stand-ins print.
/// </summary>
public abstract class SceneTest
{
	readonly StringWriter output = new StringWriter();

	protected SceneTest()
	{
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
	}

	protected string Output => output.ToString();
}
