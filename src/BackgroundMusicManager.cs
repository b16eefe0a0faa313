/*
 * Keeps one music player alive across scene loads and mutes or unmutes it from a saved preference.
 * Awake reads the preference, destroys later duplicates, and plays the clip loaded once from
 * Resources. Start stores the manager and applies the volume, and SetMusic changes, applies and
 * saves the flag.
 */
using UnityEngine;

public class BackgroundMusicManager : MonoBehaviour
{
    public static BackgroundMusicManager instance = null;	
    private float sourceVolume = .2f;
	public AudioSource Source;
	private static AudioClip gameMusic;
	private static int isMusicOn;
	private static BackgroundMusicManager manager;

	public static void Init(){
		isMusicOn = PlayerPrefs.HasKey("MusicOn") ? PlayerPrefs.GetInt("MusicOn") : 1;
	}

	public static bool IsMusicOn(){
		return isMusicOn>0;
	}

	public static void SetMusic(bool musicOn){
		isMusicOn = musicOn?1:0;
		// This requires Start to have run, because manager is set only there.
		manager.MusicChanged();
		PlayerPrefs.SetInt("MusicOn",isMusicOn);
		PlayerPrefs.Save();
	}

    void Start()
    {
    	manager = this;
    	MusicChanged();
    }

    void MusicChanged()
	{
        Source.volume = IsMusicOn() ? sourceVolume : 0;
    }

	void Awake ()
	{
		Init();

		if (instance != null && instance != this) {
		  Destroy(this.gameObject);
		  return;
		} else {
		  instance = this;
		}

		DontDestroyOnLoad(this.gameObject);

		if(gameMusic==null)
			gameMusic = Resources.Load<AudioClip>("Sound/Music"); 

		Source.clip = gameMusic;
		Source.Play();
	}

	void Update ()
	{

	}
}
