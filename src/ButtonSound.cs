/*
 * Plays the assigned clip once on click, if a sound manager exists.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour {

	/* 버튼에 사운드 재생 스크립트 */
	
	public AudioClip audioclip;
	
	public void OnClick() 
	{
		if (SoundManager.manager != null) 
		{
			SoundManager.manager.PlayOneShot(audioclip);
		}
	}
}
