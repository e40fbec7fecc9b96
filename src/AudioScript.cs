/*
 * Plays the game's sound effects, jingles and ambiance through one AudioSource on a single object
 * that is kept alive across scene loads. Awake makes the first copy the shared instance, restores
 * the saved sound setting and records the source's starting volume. Start then turns that setting
 * into the source's mute flag. Other code reaches the instance through Instance and calls one Play
 * method per clip, each a one-shot on the same source. The fade coroutine lowers the volume to
 * near zero, stops the source and puts back the volume saved in Awake.
 */
using UnityEngine;
using System.Collections;

public class AudioScript : MonoBehaviour
{
    /// <summary>
    /// Each clip is assigned in the Inspector and played by the matching Play method below.
    /// </summary>
    public AudioClip beastSound;
    public AudioClip boingSound;
    public AudioClip bottlebreakSound;
    public AudioClip cannonSound;
    public AudioClip crateSound;
    public AudioClip cryingSound;
    public AudioClip fallingSound;
    public AudioClip giftboxSound;
    public AudioClip metalbongSound;
    public AudioClip ouchSound;
    public AudioClip seaSound;
    public AudioClip slapSound;
    public AudioClip slapSound2;
    public AudioClip slapSound3;
    public AudioClip splashSound;
    public AudioClip splashminiSound;
    public AudioClip stoneSound;
    public AudioClip surpriseSound;
    public AudioClip swingSound;
    public AudioClip woodblonkSound;
    public AudioClip woohooSound;
    public AudioClip woohoo2Sound;
    public AudioClip youpiSound;
    public AudioClip Star1Sound;
    public AudioClip Star2Sound;
    public AudioClip Star3Sound;
    public AudioClip jingleWIN;
    public AudioClip jingleLOSE;
    public AudioClip ambiance1;
    public AudioClip ambiance2;
    public AudioClip ambiance3;
    public AudioClip ambiance4;
    public AudioClip ambiance5;
    public AudioClip ambiance6;
    public AudioClip ambiance7;
    public AudioClip ambiance8;
    public AudioClip ambiance9;
    public AudioClip ambiance10;
    public AudioClip levelIntro;

    /// <summary>
    /// Volume the AudioSource had when Awake ran. The fade coroutine restores it after fading to
    /// zero, so later sounds play at the starting level.
    /// </summary>
    private float volumeOrigin;

    // Create Singleton 
    static AudioScript instance = null;
    /// <summary>
    /// Returns null until an AudioScript's Awake has run, logging an error when
    /// GlobalVariable.isDebug is set. Callers made before that, or in a scene without this object,
    /// get null.
    /// </summary>
    public static AudioScript Instance
    {
        get
        {
            if (instance == null)
            {
                if(GlobalVariable.isDebug)
                    Debug.LogError("WARNING : AudioScript NOT LOADED");
                return null;
            }
            return instance;
        }
    }    
    void Awake()
    {
        // A second copy, such as one placed in a scene loaded later, removes its component and its
        // whole GameObject. It returns before touching the shared state, so the first copy's
        // settings and volume stay in force.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        
        instance = this; 
        // The first copy starts with the game: the saved sound setting comes back here.
        GlobalVariable.Instance.SoundIsOn = PrefsManager.Instance.getSoundIsOn();
        // Keeps this object when a new scene loads, which lets one instance serve every scene.
        DontDestroyOnLoad(this);
        // Read after the duplicate check, so only the kept copy records it.
        volumeOrigin = GetComponent<AudioSource>().volume;
    }

    void Start()
    {
        // Runs after Awake, so the flag restored there is already set when the mute is applied.
        AudioMute(GlobalVariable.Instance.SoundIsOn);        
    }

    /// <summary>
    /// Mute is the inverse of the flag: true unmutes and false mutes. A missing AudioSource makes
    /// this a no-op instead of an exception.
    /// </summary>
    public void AudioMute(bool SoundIsOn)
    {
        if(GetComponent<AudioSource>()!=null)
            GetComponent<AudioSource>().mute =  !SoundIsOn;        
    }




    /// <summary>
    /// Each Play method plays its clip as a one-shot on the shared source. The clip overlaps
    /// whatever is already sounding and leaves the source's own clip unchanged.
    /// </summary>
    public void PlaybeastSound()
    {
        GetComponent<AudioSource>().PlayOneShot(beastSound);
    }
    //---------------------------------------
    public void PlayboingSound()
    {
        GetComponent<AudioSource>().PlayOneShot(boingSound);
    }
    //---------------------------------------
    public void PlaybottlebreakSound()
    {
        GetComponent<AudioSource>().PlayOneShot(bottlebreakSound);
    }
    //---------------------------------------
    public void PlaycannonSound()
    {
        GetComponent<AudioSource>().PlayOneShot(cannonSound);
    }
    //---------------------------------------
    public void PlaycrateSound()
    {
        GetComponent<AudioSource>().PlayOneShot(crateSound);
    }
    //---------------------------------------
    public void PlaycryingSound()
    {
        GetComponent<AudioSource>().PlayOneShot(cryingSound);
    }
    //---------------------------------------
    public void PlayfallingSound()
    {
        GetComponent<AudioSource>().PlayOneShot(fallingSound);
    }
    //---------------------------------------
    public void PlaygiftboxSound()
    {
        GetComponent<AudioSource>().PlayOneShot(giftboxSound);
    }
    //---------------------------------------
    public void PlaymetalbongSound()
    {
        GetComponent<AudioSource>().PlayOneShot(metalbongSound);
    }
    //---------------------------------------
    public void PlayouchSound()
    {
        GetComponent<AudioSource>().PlayOneShot(ouchSound);
    }
    //---------------------------------------
    public void PlayseaSound()
    {
        GetComponent<AudioSource>().PlayOneShot(seaSound);
    }
    //---------------------------------------
    public void PlayslapSound()
    {
        GetComponent<AudioSource>().PlayOneShot(slapSound);
    }
    //---------------------------------------
    public void PlaysplashSound()
    {
        GetComponent<AudioSource>().PlayOneShot(splashSound);
    }
    //---------------------------------------
    public void PlaysplashminiSound()
    {
        GetComponent<AudioSource>().PlayOneShot(splashminiSound);
    }
    //---------------------------------------
    public void PlaystoneSound()
    {
        GetComponent<AudioSource>().PlayOneShot(stoneSound);
    }
    //---------------------------------------
    public void PlaysurpriseSound()
    {
        GetComponent<AudioSource>().PlayOneShot(surpriseSound);
    }
    //---------------------------------------
    public void PlayswingSound()
    {
        GetComponent<AudioSource>().PlayOneShot(swingSound);
    }
    //---------------------------------------
    public void PlaywoodblonkSound()
    {
        GetComponent<AudioSource>().PlayOneShot(woodblonkSound);
    }
    //---------------------------------------
    public void PlaywoohooSound()
    {
        GetComponent<AudioSource>().PlayOneShot(woohooSound);
    }
    //---------------------------------------
    public void Playwoohoo2Sound()
    {
        GetComponent<AudioSource>().PlayOneShot(woohoo2Sound);
    }
    //---------------------------------------
    public void PlayyoupiSound()
    {
        GetComponent<AudioSource>().PlayOneShot(youpiSound);
    }
    //---------------------------------------
    public void Playstar1Sound()
    {
        GetComponent<AudioSource>().PlayOneShot(Star1Sound);
    }
    //---------------------------------------
    public void Playstar2Sound()
    {
        GetComponent<AudioSource>().PlayOneShot(Star2Sound);
    }
    //---------------------------------------
    public void Playstar3Sound()
    {
        GetComponent<AudioSource>().PlayOneShot(Star3Sound);
    }
    //---------------------------------------
    
    //---------------------------------------
    public void Playambiance()
    {
        // The integer overload of Random.Range excludes its upper bound, so it gives 0 to 9 with
        // equal chance. Value n plays clip n+1; for example, 3 plays ambiance4.
        switch (UnityEngine.Random.Range(0,10))
        {
            case 0:
                GetComponent<AudioSource>().PlayOneShot(ambiance1);
                break;
            case 1:
                GetComponent<AudioSource>().PlayOneShot(ambiance2);
                break;
            case 2:
                GetComponent<AudioSource>().PlayOneShot(ambiance3);
                break;
            case 3:
                GetComponent<AudioSource>().PlayOneShot(ambiance4);
                break;
            case 4:
                GetComponent<AudioSource>().PlayOneShot(ambiance5);
                break;
            case 5:
                GetComponent<AudioSource>().PlayOneShot(ambiance6);
                break;
            case 6:
                GetComponent<AudioSource>().PlayOneShot(ambiance7);
                break;
            case 7:
                GetComponent<AudioSource>().PlayOneShot(ambiance8);
                break;
            case 8:
                GetComponent<AudioSource>().PlayOneShot(ambiance9);
                break;
            case 9:
                GetComponent<AudioSource>().PlayOneShot(ambiance10);
                break;
            default:
                GetComponent<AudioSource>().PlayOneShot(ambiance1);
                break;
        }
    }    
    //---------------------------------------
    public void Playgoodjob()
    {
        GetComponent<AudioSource>().PlayOneShot(jingleWIN);       
    }
    //---------------------------------------
    public void Playgameover()
    {
        GetComponent<AudioSource>().PlayOneShot(jingleLOSE);        
    }
    //---------------------------------------
    public void PlaylevelIntro()
    {
        GetComponent<AudioSource>().PlayOneShot(levelIntro);        
    }
    



    /// <summary>
    /// Starts the fade as a coroutine on this component and returns at once; the fade carries on
    /// over the following frames.
    /// </summary>
    public void FadeOutAudioSkipLevelIntro() {
        StartCoroutine(FadeSoundsSkipLevelIntro());
    }

    IEnumerator FadeSoundsSkipLevelIntro() {
        if (GetComponent<AudioSource>() != null) {
            // Each frame the volume moves 8% of the way to zero, which multiplies it by 0.92. From
            // 1.0 it becomes 0.92, then about 0.846, and falls below 0.01 after 56 frames. A
            // starting volume already at or below 0.01 skips the loop.
            while (this.GetComponent<AudioSource>().volume > 0.01f) {
                this.GetComponent<AudioSource>().volume = Mathf.Lerp(this.GetComponent<AudioSource>().volume, 0, 0.08f);
                // Yielding 0 waits one frame, so the fade's duration depends on the frame rate.
                yield return 0;

            }
            // Sets the volume to zero and stops the source before restoring the volume saved in
            // Awake, so the next sounds play at the starting level rather than the faded one.
            this.GetComponent<AudioSource>().volume = 0;
            this.GetComponent<AudioSource>().Stop();
            this.GetComponent<AudioSource>().volume = volumeOrigin;

        }

    }
}
