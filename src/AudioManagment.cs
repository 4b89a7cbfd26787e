/*
 * Plays the game's menu, clap and splash sounds. Other code reaches the surviving instance through
 * control and calls one of the five methods, each of which plays its clip once at this object's
 * position. The remaining clips are only held here.
 */
using UnityEngine;

/// <summary>
/// Holds the game's sound clips; the first instance survives scene loads and later copies destroy
/// themselves.
/// </summary>
public class AudioManagment : MonoBehaviour {

	public static AudioManagment control;

	public AudioClip holeIn;
	public AudioClip concreteHit;
	public AudioClip plasticHit;
	public AudioClip waterSplash;
	public AudioClip golfHit1;
	public AudioClip golfHit2;
	public AudioClip golfHit3;
	public AudioClip golfHit4;
	public AudioClip clap1;
	public AudioClip clap2;
	public AudioClip menuClick;
	public AudioClip playMenuButton;

	void Awake()
	{
		if(control == null)
		{
			DontDestroyOnLoad(gameObject);
			control = this;
		}
		else if(control != this)
		{
			// Scene 0 builds a new AudioManagment on every load, and on a reload that copy removes
			// its whole object here.
			Destroy(gameObject);
		}
	}

	public void Clap1()
	{
		AudioSource.PlayClipAtPoint(clap1, transform.position);
	}

	public void Clap2()
	{
		AudioSource.PlayClipAtPoint(clap2, transform.position);
	}

	public void MenuClick()
	{
		AudioSource.PlayClipAtPoint(menuClick, transform.position);
	}

	public void PlayMenuButton()
	{
		AudioSource.PlayClipAtPoint(playMenuButton, transform.position);
	}

	public void WaterSplash()
	{
		AudioSource.PlayClipAtPoint(waterSplash, transform.position);
	}
}
