/*
 * Plays sound effects on demand. The fire and AK47 calls set that source's volume before each
 * play, Click just plays, and each SpraySound call toggles the spray sound, starting it if stopped
 * and stopping it if playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource Fire, Click, Spray, AK47;

    public void FireSound(float volume)
    {
        Fire.volume = volume;
        Fire.Play();
    }

    public void AKSound(float volume)
    {
        AK47.volume = volume;
        AK47.Play();
    }

    public void ClickSound()
    {
        Click.Play();
    }

    public void SpraySound()
    {
        if(!Spray.isPlaying)
        {
            Spray.Play();
        }
        else if (Spray.isPlaying)
        {
            Spray.Stop();
        }
    }
}
