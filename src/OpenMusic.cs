/*
 * At start, plays or pauses this object's AudioSource to match SaveManager's shared audio-enabled
 * flag.
 */
using UnityEngine;
/**
 * 开始音乐播放控制类。
 * */
public class OpenMusic : MonoBehaviour {


	public AudioSource music;


	void Start () {
		
		music=GetComponent<AudioSource>();
		
		if(SaveManager.getInstance().audioEnabled)
		{
			if(!music.isPlaying)
			{
				music.Play();
			}

		}
		else
		{
			if(music.isPlaying)
			{
				music.Pause();
			}
		}
	}
	
	
	
	
	
	
	
}
