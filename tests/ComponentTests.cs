using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : GameTest
{
    [Fact]
    public void CameraShakeDecaysBackToItsPlace()
    {
        HDK_CameraShake shake = null;
        Load(() =>
        {
            shake = new GameObject("Camera").AddComponent<HDK_CameraShake>();
            shake.originalPosition = new Vector3(0, 1, 0);
        });
        shake.Shake(0.1f);
        Engine.Frame();
        Assert.NotEqual(1f, shake.transform.localPosition.y);
        Engine.Run(0.2f);
        Assert.Equal(0f, shake.shake);
        Assert.Equal(1f, shake.transform.localPosition.y);
    }

    [Fact]
    public void BoostCameraWidensTheViewAndBringsItBack()
    {
        BoostCamera boost = null;
        Load(() =>
        {
            var go = new GameObject("Main Camera");
            go.AddComponent<Camera>();
            go.AddComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
            go.AddComponent<CameraFilterPack_Blur_Radial_Fast>();
            go.AddComponent<HDK_CameraShake>();
            boost = go.AddComponent<BoostCamera>();
        });
        Engine.Frame();
        boost.StartBoost();
        Assert.Equal(0.1f, boost.GetComponent<HDK_CameraShake>().shake);
        Engine.Run(0.9f);
        Assert.Equal(70f, boost.Cam.fieldOfView, 1);
        Assert.Equal(0.14f, boost.blur_Radial.Intensity, 2);
        Engine.Run(1.2f);
        Assert.Equal(60f, boost.Cam.fieldOfView, 1);
        Assert.Equal(0.02f, boost.blur_Radial.Intensity, 2);
    }

    [Fact]
    public void BoostCutInKeepsItsCameraOffUntilTheClipEnds()
    {
        GameObject cutIn = null, parent = null;
        Load(() =>
        {
            parent = new GameObject("Main Camera");
            parent.AddComponent<Camera>();
            cutIn = new GameObject("Boost Cam");
            cutIn.SetActive(false);
            var animator = cutIn.AddComponent<Animator>();
            animator.clipLength = 1f;
            animator.endEvent = "AnimEnd";
            var anim = cutIn.AddComponent<Boost_Anim>();
            anim.ParentCamera = parent;
            anim._animator = animator;
        });
        cutIn.SetActive(true);
        Engine.Run(0.9f);
        Assert.False(parent.GetComponent<Camera>().enabled);
        Engine.Run(0.2f);
        Assert.True(parent.GetComponent<Camera>().enabled);
        Assert.False(cutIn.activeSelf);
    }

    [Fact]
    public void DisableSwitchesCameraControlOffAfterHalfASecond()
    {
        CameraControl control = null;
        Load(() =>
        {
            var rig = new GameObject("Rig");
            control = rig.AddComponent<CameraControl>();
            rig.AddComponent<disable>();
        });
        Engine.Run(0.4f);
        Assert.True(control.enabled);
        Engine.Run(0.2f);
        Assert.False(control.enabled);
    }

    [Fact]
    public void StartingAnimPlacesTheCutSceneAtTheCar()
    {
        GameObject cutScene = null;
        Load(() =>
        {
            var menu = new GameObject("VehicleMenu").AddComponent<VehicleMenu>();
            menu.transform.position = new Vector3(1, 0, 5);
            menu.transform.eulerAngles = new Vector3(0, -90, 0);
            cutScene = new GameObject("CutScene");
            var anim = new GameObject("Countdown").AddComponent<Starting_Anim>();
            anim.CutScene = cutScene;
            anim._VehicleMenu = menu;
        });
        Assert.Equal(5f, cutScene.transform.position.z);
        Assert.Equal(270f, cutScene.transform.eulerAngles.y);
    }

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
    public void LerpPositionReachesItsEndOnceWithWrappedAngles()
    {
        LerpPosition lerp = null;
        int ends = 0;
        Load(() =>
        {
            lerp = new GameObject("CutScene").AddComponent<LerpPosition>();
            lerp.gameObject.SetActive(false);
            lerp.lerpDuration = 1f;
            lerp.lerpEndEvent = new CustomEvents();
            lerp.lerpEndEvent.AddListener(() => ends++);
        });
        lerp.transform.localEulerAngles = new Vector3(0, 350, 0);
        lerp.SetInitialTransform();
        lerp.transform.localPosition = new Vector3(0, 0, 10);
        lerp.transform.localEulerAngles = new Vector3(0, 10, 0);
        lerp.SetFinalTransform();
        Assert.Equal(-10f, lerp.initialEulerAngles.y);

        lerp.startOnEnable = true;
        lerp.gameObject.SetActive(true);
        Engine.Run(0.5f);
        Assert.Equal(5f, lerp.transform.localPosition.z, 1);
        Assert.Equal(0f, lerp.transform.eulerAngles.y, 1);
        Engine.Run(1f);
        Assert.Equal(10f, lerp.transform.localPosition.z);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void UiShakerSettlesAtItsPlace()
    {
        UI_Shaker shaker = null;
        Load(() =>
        {
            shaker = new GameObject("Prompt", true).AddComponent<UI_Shaker>();
            shaker.shakeStrength = 6f;
        });
        Engine.Run(0.5f);
        Assert.NotEqual(0f, shaker.transform.localPosition.magnitude);
        Engine.Run(0.6f);
        Assert.Equal(0f, shaker.shake);
        Assert.Equal(0f, shaker.transform.localPosition.magnitude);
    }

    [Fact]
    public void RotateLoadingTurnsEachFrame()
    {
        RotateLoading spinner = null;
        Load(() => { spinner = new GameObject("Spinner").AddComponent<RotateLoading>(); spinner.speed = 150; });
        Engine.Run(0.2f);
        Assert.Equal(20f, spinner.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void PlayUIAnimTogglesItsObject()
    {
        PlayUIAnim anim = null;
        Load(() => { anim = new GameObject("Item").AddComponent<PlayUIAnim>(); anim.gameObject.AddComponent<EasyTween>(); });
        anim.PlayAnim();
        Assert.False(anim.gameObject.activeSelf);
        anim.PlayAnim();
        Assert.True(anim.gameObject.activeSelf);
    }

    [Fact]
    public void DestroyMeRemovesItsObjectAfterARealSecondEvenWhilePaused()
    {
        GameObject marks = null;
        Load(() => marks = new GameObject("TireMarks"));
        marks.AddComponent<DestroyMe>();
        Time.timeScale = 0;
        Engine.Run(0.9f);
        Assert.True(marks != null);
        Engine.Run(0.2f);
        Assert.True(marks == null);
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
        PlayerPrefs.SetInt("Sound", 2);
        Assert.False(PlayerPrefsX.GetBool("Sound"));
        PlayerPrefsX.SetBool("Sound", true);
        Assert.True(PlayerPrefsX.GetBool("Sound"));
    }

    [Fact]
    public void LoadingHintShowsAfterThreeSeconds()
    {
        Text text = null;
        Load(() =>
        {
            var hints = new GameObject("Loading").AddComponent<hintLoading>();
            hints.hints = new[] { "first", "second" };
            hints.isLinear = true;
            hints.hint_text = new GameObject("Hint");
            text = hints.hint_text.AddComponent<Text>();
        });
        Engine.Run(2.9f);
        Assert.Equal("", text.text);
        Engine.Run(0.2f);
        Assert.Equal("second", text.text);
    }
}
