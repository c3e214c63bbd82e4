using UnityEngine;

//Plays music and sounds
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	//Looping music and one shot sounds
	private AudioSource music;
	private AudioSource sound;

	void Awake()
	{
		instance = this;
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		sound = gameObject.AddComponent<AudioSource>();
	}

	public void setMusicVolume(float volume)
	{
		music.volume = volume;
	}

	public void setSoundVolume(float volume)
	{
		sound.volume = volume;
	}

	//Play looping music from resources
	public void playMusic(string path)
	{
		music.clip = Resources.Load<AudioClip>(path);
		music.Play();
	}

	//Play sound from resources once
	public void playSound(string path)
	{
		sound.PlayOneShot(Resources.Load<AudioClip>(path));
	}
}
