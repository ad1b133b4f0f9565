/*
 * Plays a randomly chosen clip from ClipResources through the object's AudioSource; Play fetches
 * that source, so it must run before PlayClip.
 */
using UnityEngine;

public class RandomMusic : MonoBehaviour {

	public string[] ClipResources;

	private int index;
	
	private AudioSource audioSource;
	
	public void PlayClip(int _index)
	{
		index =_index;		
		audioSource.clip = (AudioClip)Resources.Load(ClipResources[index]); 
		audioSource.Play();
	}

	public void Play()
	{
		audioSource = transform.GetComponent<AudioSource>();
		
		if(ClipResources.Length>0)
		{
			PlayClip(Random.Range(0,ClipResources.Length));
		}
	}
}
