using UnityEngine;

public class AudioManagerSGPP : MonoBehaviour 
{
	[HideInInspector]
	public bool isMute;
	public AudioClip[] audioClip;
	public AudioSource audioSource;
	
	void Awake()
	{
		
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
	/// Does nothing while isMute is set. PlayOneShot lets clips overlap on the one source.
	/// </summary>
	public void PlayAudioClip(AudioClip clip)
	{
		if(isMute == false)
		{
			audioSource.PlayOneShot(clip);
		}
	}
}
