/*
 * Checks four small components, each in a scene built by Load: the image fade's alpha over time,
 * when the fade caller fires its event, the sound manager's play and toggle, and the bool wrapper
 * over stored prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : GameTest
{
    [Fact]
    public void FadeImageFadesInAndOut()
    {
        FadeImage fade = null;
        Load(() =>
        {
            var go = new GameObject("Fade", true);
            go.AddComponent<Image>();
            fade = go.AddComponent<FadeImage>();
        });
        fade.fadeIn();
        Engine.Run(0.24f);
        // The precision argument 1 rounds both values to one decimal, so an alpha of about 0.45 to
        // 0.55 passes 0.24 s into the fade-in.
        Assert.Equal(0.5f, fade.GetComponent<Image>().color.a, 1);
        Engine.Run(0.3f);
        Assert.Equal(1f, fade.GetComponent<Image>().color.a);
        fade.fadeOut();
        Engine.Run(0.6f);
        Assert.Equal(0f, fade.GetComponent<Image>().color.a);
    }

    [Fact]
    public void FadeCallFiresItsEventWhileTheScreenIsCovered()
    {
        EasyTween panel = null;
        bool coveredAtEvent = false;
        Load(() =>
        {
            panel = new GameObject("FadePanel").AddComponent<EasyTween>();
            // The panel starts inactive, so the asserts below show the caller turning it on,
            // firing the event while it is on, and turning it off again within 1.1 s.
            panel.gameObject.SetActive(false);
            var call = new GameObject("Fade_Call").AddComponent<Fade_Call>();
            call.FadePanel = panel;
            call.fadeEvent = new CustomEvents();
            call.fadeEvent.AddListener(() => coveredAtEvent = panel.gameObject.activeSelf);
        });
        Assert.True(panel.gameObject.activeSelf);
        Engine.Run(1.1f);
        Assert.True(coveredAtEvent);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void SoundManagerPlaysAndTogglesTheSpray()
    {
        SoundManager sounds = null;
        Load(() =>
        {
            sounds = new GameObject("SoundManager").AddComponent<SoundManager>();
            sounds.Fire = sounds.gameObject.AddComponent<AudioSource>();
            sounds.Spray = sounds.gameObject.AddComponent<AudioSource>();
        });
        sounds.FireSound(0.3f);
        Assert.True(sounds.Fire.isPlaying);
        Assert.Equal(0.3f, sounds.Fire.volume);
        sounds.SpraySound();
        Assert.True(sounds.Spray.isPlaying);
        // A second call stops the spray, so SpraySound toggles it rather than restarting it.
        sounds.SpraySound();
        Assert.False(sounds.Spray.isPlaying);
    }

    [Fact]
    public void PlayerPrefsXReadsStoredBoolsAndDefaults()
    {
        Assert.True(PlayerPrefsX.GetBool("Sound", true));
        Assert.False(PlayerPrefsX.GetBool("Sound"));
        PlayerPrefsX.SetBool("Sound", false);
        Assert.False(PlayerPrefsX.GetBool("Sound", true));
        // Writing 2 straight into the int store reads back as false, so GetBool does not treat
        // every nonzero value as true.
        PlayerPrefs.SetInt("Sound", 2);
        Assert.False(PlayerPrefsX.GetBool("Sound"));
        PlayerPrefsX.SetBool("Sound", true);
        Assert.True(PlayerPrefsX.GetBool("Sound"));
    }

}
