/*
 * Holds the cart's sound sources and sets their volumes from Statistics.SFXVolume at Start, with
 * Fail at a third of that. Slow is the only looping sound managed here: PlaySlow sets a flag,
 * Update starts the source when it is silent and fades its volume in, and ClearLoop, called from
 * PlayOffTrack and PlayNone, stops it.
 */
using UnityEngine;

public class CartAudio : MonoBehaviour {
    public AudioSource Slow;
    public AudioSource Side;
    public AudioSource OffTrack;
    public AudioSource Appllause;
    public AudioSource Fail;
    public AudioSource StartRace;
    public AudioSource LevelFail;
    public AudioSource LevelWon;
    
    public AudioSource MenuAppears;
    public AudioSource MenuBack;
    public AudioSource MenuClick;
    public AudioSource Pause;
    
    private float maxVolume;
    
    private bool bPlayFast = false, bPlaySlow = false, bPlayStop = false;   
    private float fTimer = 0;

	private void Awake () {
        
	}
    
    private void Start () {
        maxVolume = Statistics.SFXVolume;
        Slow.volume = maxVolume;
        Side.volume = maxVolume;
        OffTrack.volume = maxVolume;
        Appllause.volume = maxVolume;
        Fail.volume = maxVolume/3;
        StartRace.volume = maxVolume;
        LevelFail.volume = maxVolume;
        LevelWon.volume = maxVolume;
        MenuAppears.volume = maxVolume;
        MenuBack.volume = maxVolume;
        MenuClick.volume = maxVolume;
        Pause.volume = maxVolume;
    }
	
	// Update is called once per frame
	void Update () {
        // maxVolume is read again each frame, so a volume change made while playing caps the
        // fade-in at once.
        maxVolume = Statistics.SFXVolume;
        
        if(bPlaySlow) {
            if(!Slow.isPlaying) {
                Slow.Play ();
                fTimer = 0;
            }
            // fTimer grows by half of each frame's time, so with SFXVolume at 1 the volume reaches
            // full after 2 seconds.
            fTimer += Time.deltaTime / 2;
            Slow.volume = Mathf.Min(fTimer, maxVolume);
        }
	}
    
    public void PlayJump () {
    }
    
    public void PlaySlow () {
        bPlaySlow = true;
        bPlayFast = false;
    }
    
    public void PlayFast () {
    }
    
    /// <summary>
    /// Stopping first makes a repeated call restart the sound from the beginning.
    /// </summary>
    public void PlaySide () {
        if(Side.isPlaying) {
            Side.Stop();
        }
        Side.Play();
    }
    
    /// <summary>
    /// Stops the Slow loop before the off-track sound plays.
    /// </summary>
    public void PlayOffTrack () {
        ClearLoop ();
        OffTrack.Play ();
    }
    
    public void PlayNone () {
        ClearLoop ();
    }
    
    private void ClearLoop () {
        Slow.Stop();
        bPlaySlow = false;
    }
}
