/*
 * Builds one race scene in code for a level, with 0 meaning the tutorial. It lays out a camera rig
 * with effects, a GameManager with its UI canvas, one player car per menu car, and the rival cars.
 * It also adds a destination past the finish, the countdown and intro cut-scene, the finish
 * trigger, a side barrier and an obstacle. Player cars sit under an inactive Prefabs root. Rivals
 * are built only outside the tutorial, and the tutorial also gets its own texts.
 */
using UnityEngine;
using UnityEngine.UI;
using static Ui;

/// <summary>
/// One drag race: scenes Level 1 to Level 10, and level 0 for the tutorial (Scene_0_Training),
/// which has no rival. The cars start at z = 0 and the finish line is 400 m ahead; the destination
/// that the progress bars measure to is at the end of the run-off, beyond where the braked cars stop.
/// </summary>
static class RaceScene
{
    /// <summary>
    /// Z of the finish line. The cars start at z = 0.
    /// </summary>
    public const float Distance = 400f;
    /// <summary>
    /// Extra length past the finish, so the destination lies at z = 400 + 200 = 600.
    /// </summary>
    public const float RunOff = 200f;
    /// <summary>
    /// Indexed like MenuScene.Cars and passed to each player car's GasMotor.
    /// </summary>
    public static readonly float[] CarPowers = { 0.2f, 0.21f, 0.22f };
    /// <summary>
    /// Every rival gets this one value, which is lower than any player car's power.
    /// </summary>
    public const float RivalPower = 0.15f;

    public static void Build(int level)
    {
        bool tutorial = level == 0;
        // The Prefabs root is inactive, so the tire marks and player cars under it are inactive in
        // the hierarchy even though each is created active.
        var prefabs = Obj("Prefabs", null, false);
        var tireMarks = Obj("TireMarks", prefabs);
        tireMarks.AddComponent<DestroyMe>();

        var rig = Obj("CameraRig");
        rig.AddComponent<CameraControl>();
        rig.AddComponent<disable>();
        // The hierarchy is CameraRig, then CameraParent, then Main Camera. RandomLerp on the
        // parent stays still until something calls its startLerp.
        var camera = Obj("Main Camera", Obj("CameraParent", rig));
        camera.transform.parent.gameObject.AddComponent<RandomLerp>();
        camera.AddComponent<Camera>();
        camera.AddComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
        camera.AddComponent<CameraFilterPack_Blur_Radial_Fast>();
        camera.AddComponent<HDK_CameraShake>().shake = 0.05f;
        camera.AddComponent<BoostCamera>();

        var gmObject = Obj("GameManager");
        var gm = gmObject.AddComponent<GameManager>();
        gmObject.AddComponent<Distance_Calculator>();
        // BuildUi stores the UIController in gm.uicontroller and gets gm's panels and texts ready
        // before the fields below are set.
        var uc = BuildUi(gm);
        gm.MainCamera = camera;
        gm.isToturial = tutorial;
        gm.GivePlayerBoost = true;
        gm.GiveEnemyDrag = true;
        gm.Txt_Chapter = tutorial ? "Tutorial" : "Chapter " + level;
        // The ternary keeps the tutorial from indexing Rivals[-1]; level 1 reads Rivals[0].
        gm.Txt_LvlDescription = tutorial ? "Learn to launch and to shift gears." : "Beat " + MenuScene.Rivals[level - 1] + " over a quarter mile.";
        gm.Txt_Task = tutorial ? "Task: reach the finish line." : "Task: shift in the green and win.";
        gm.playerValues = new racerValues { player_Name = "Player" };
        // Starts empty. AI_Controller adds the rival's race time and top speed to it once its
        // raceCompleted is cleared.
        gm.opponentValues = new racerValues();
        gm.TireScreech = Obj("TireScreech", gmObject, false);
        gm.TireScreech.AddComponent<AudioSource>();
        gm.Engine = Obj("EngineSound", gmObject);
        gm._AS = gm.Engine.AddComponent<AudioSource>();
        gm.tireSmoke = Obj("TireSmoke", gmObject);
        // Two smoke systems, left and right, which the SmokeReference component holds.
        gm.tireSmoke.AddComponent<SmokeReference>().smokeParticles = new[] { Obj("Smoke L", gm.tireSmoke).AddComponent<ParticleSystem>(), Obj("Smoke R", gm.tireSmoke).AddComponent<ParticleSystem>() };

        gm.VM = Obj("VehicleMenu").AddComponent<VehicleMenu>();
        // One vehicle per menu car, in the same order, so GameManager.Car_Index picks the chosen
        // one.
        gm.VM.vehicles = new GameObject[MenuScene.Cars.Length];
        for (int i = 0; i < gm.VM.vehicles.Length; i++)
        {
            // Player cars sit at local x = 0 with the Player tag on the Body child.
            var car = Car("Car " + (i + 1), "Your car: " + MenuScene.Cars[i], prefabs, 0, "Player", CarPowers[i]);
            var inputs = car.AddComponent<Car_Inputs_Custom>();
            inputs.tireMarks = tireMarks;
            // CustomFollowAI turns the car toward GameManager._target on every physics step.
            // VehicleAssist is added but disabled.
            car.AddComponent<CustomFollowAI>();
            car.AddComponent<VehicleAssist>().enabled = false;
            gm.VM.vehicles[i] = car;
        }
        var enemies = Obj("Enemies");
        // Eleven slots match the menu's rival cars, where slot k is the car for Level k. The
        // tutorial gets an empty array and so no rival.
        gm.Enemy_Cars = new GameObject[tutorial ? 0 : 11];
        for (int i = 0; i < gm.Enemy_Cars.Length; i++)
        {
            // Rivals stand at x = 3, beside the player, with the AI tag and RivalPower.
            var car = gm.Enemy_Cars[i] = Car("Rival car " + i, "Rival car " + i, enemies, 3, "AI", RivalPower);
            car.GetComponentInChildren<GearboxTransmission>().automatic = true;
            car.AddComponent<FollowAI>();
            // AI_Controller's raceCompleted starts true, so it records nothing until cleared.
            car.AddComponent<AI_Controller>();
        }

        gm.Destination = Obj("Destination");
        // The destination is at z = 600. Both gm.Destination and gm.target refer to it.
        gm.Destination.transform.position = new Vector3(0, 0, Distance + RunOff);
        gm.target = gm.Destination.transform;

        var countdown = gm.Starting_Anim = Obj("Countdown");
        var clip = countdown.AddComponent<Animator>();
        // The Animator sends AnimEnd to this object's scripts, _321 and Starting_Anim, after 4.5 s
        // of play.
        clip.clipLength = 4.5f;
        clip.endEvent = "AnimEnd";
        countdown.AddComponent<_321>();
        // The cut-scene stands at the finish until Starting_Anim brings it to the spawn point.
        var cutScene = Obj("CutScene");
        // The cut-scene sits at z = 400, on the finish line.
        cutScene.transform.position = new Vector3(0, 0, Distance);
        // The sweep's ends are recorded from the camera's transform, as in the editor.
        var sweep = Obj("CutSceneCamera", cutScene).AddComponent<LerpPosition>();
        // Each Set call snapshots the pose set just before it, so each pose must be placed before
        // its call. The sweep runs from the right side (6, 2, 6), turned 225°, to 8 m behind the
        // cut-scene origin, facing forward.
        sweep.transform.localPosition = new Vector3(6, 2, 6);
        sweep.transform.localEulerAngles = new Vector3(0, 225, 0);
        sweep.SetInitialTransform();
        sweep.transform.localPosition = new Vector3(0, 2, -8);
        sweep.transform.localEulerAngles = new Vector3(0, 0, 0);
        sweep.SetFinalTransform();
        // The sweep runs for 3 s each time the cut-scene camera is enabled, and its end event
        // hides the whole cut-scene.
        sweep.lerpDuration = 3f;
        sweep.startOnEnable = true;
        sweep.lerpEndEvent = new CustomEvents();
        sweep.lerpEndEvent.AddListener(() => cutScene.SetActive(false));
        var starting = countdown.AddComponent<Starting_Anim>();
        starting.CutScene = cutScene;
        starting._VehicleMenu = gm.VM;
        starting.FadePanel = uc.FadePanel;

        // The finish camera starts inactive. Enabling it resets its Animator, so its 1.5 s clip
        // plays from the start each time.
        var finishCam = Obj("FinishCam", null, false);
        var finishClip = finishCam.AddComponent<Animator>();
        finishClip.clipLength = 1.5f;
        finishClip.endEvent = "AnimEnd";
        var cutIn = finishCam.AddComponent<Boost_Anim>();
        cutIn.ParentCamera = camera;
        cutIn._animator = finishClip;
        var finish = Obj("FinishLine");
        // The box is centred at x = 1.5, between the lanes at 0 and 3. Its 20 m width covers x
        // from -8.5 to 11.5, so both cars pass through it.
        finish.transform.position = new Vector3(1.5f, 0, Distance);
        var box = finish.AddComponent<Collider>();
        box.isTrigger = true;
        box.size = new Vector3(20, 5, 2);
        var trigger = finish.AddComponent<TriggerSystem>();
        trigger.GM = gm;
        trigger.isToturial = tutorial;
        trigger.ObjectsToActivate = new[] { finishCam };
        // TriggerSystem is given an empty list rather than none.
        trigger.ObjectsToDeactivate = new GameObject[0];

        var barrier = Obj("Barrier");
        // The barrier is centred at z = 200 and is 400 m long, so it lines the left side (x = -6)
        // from the start to the finish.
        barrier.transform.position = new Vector3(-6, 0, Distance / 2);
        barrier.AddComponent<Collider>().size = new Vector3(1, 3, Distance);
        barrier.AddComponent<RestrictTrigger>();
        var obstacle = Obj("Obstacle");
        // The obstacle is a 2 m cube at x = 8, halfway down the track. Its prompt sits under the
        // canvas and starts hidden.
        obstacle.transform.position = new Vector3(8, 0, Distance / 2);
        obstacle.AddComponent<Collider>().size = new Vector3(2, 2, 2);
        obstacle.AddComponent<OnCollision>().Prompt = Label("ObstaclePrompt", "You hit an obstacle!", uc.gameObject, false);
    }

    /// <summary>
    /// Builds a car: a labelled root with a Rigidbody and VehicleParent, plus children for the
    /// tagged Body collider, the GasMotor, the gearbox and a tire trigger. x is local to the
    /// parent, and the tag goes on Body, not on the root.
    /// </summary>
    static GameObject Car(string name, string caption, GameObject parent, float x, string tag, float power)
    {
        var car = Label(name, caption, parent);
        car.transform.localPosition = new Vector3(x, 0, 0);
        car.AddComponent<Rigidbody>();
        car.AddComponent<VehicleParent>().acceleration = 40f;
        var body = Obj("Body", car);
        body.tag = tag;
        body.AddComponent<Collider>().size = new Vector3(2, 1.5f, 4);
        Obj("Engine", car).AddComponent<GasMotor>().power = power;
        Obj("Gearbox", car).AddComponent<GearboxTransmission>();
        Obj("TireTrigger", car);
        return car;
    }

    /// <summary>
    /// Builds the canvas and its UIController, fills the controller's panels, texts and meters, and
    /// returns it so Build can share the fade panel with Starting_Anim.
    /// </summary>
    static UIController BuildUi(GameManager gm)
    {
        var canvas = Obj("Canvas");
        var uc = gm.uicontroller = canvas.AddComponent<UIController>();
        uc.GM = gm;
        uc.FadePanel = Tween(Label("FadePanel", "(the screen is faded to black)", canvas));

        uc.Level_Start = Obj("LevelStartPanel", canvas);
        uc.Txt_Chapter = Text("Chapter", uc.Level_Start);
        uc.Txt_LvlDescription = Text("Description", uc.Level_Start);
        Button("LevelStart", uc.Level_Start, uc.Btn_LevelStart);

        uc.InGame = Obj("InGame", canvas);
        uc.Txt_Task = Text("Task", uc.InGame);
        uc.Txt_TimerText = Text("Timer", uc.InGame);
        uc.Txt_Position = Text("Position", uc.InGame);
        uc.Txt_Suffix = Text("Suffix", uc.InGame);
        uc.Player_Distance = Picture(Obj("PlayerProgress", uc.InGame), "your progress");
        uc.Enemy_Distance = Picture(Obj("RivalProgress", uc.InGame), "rival progress");
        // Host's hold and release commands find this object by the name Accelerate. They then
        // reach UIController through GetComponentInParent, which works because InGame sits under
        // the canvas. Renaming or moving it breaks those commands.
        Label("Accelerate", "(pedal: hold / release)", uc.InGame);
        uc.Shift_Early_Prompt = Label("EarlyPrompt", "Get ready to shift...", uc.InGame, false);
        uc.Shift_Perfect_Prompt = Label("PerfectPrompt", "Shift now!", uc.InGame, false);
        uc.Shift_Late_Prompt = Label("LatePrompt", "Shift, you are late!", uc.InGame, false);
        uc.Gear_Prompt = Label("GearPrompt", "Tap GearUp while the needle is green.", uc.InGame, false);
        uc.Early_Obj = ShiftResult("EarlyShift", "Early shift", uc.InGame);
        uc.Perfect_Obj = ShiftResult("PerfectShift", "Perfect shift!", uc.InGame);
        uc.Late_Obj = ShiftResult("LateShift", "Late shift", uc.InGame);

        uc.Meter = Obj("Meter", canvas);
        uc.Acceleromter_Meter = Obj("LaunchMeter", uc.Meter);
        uc.Acceleromter_Needle = Obj("LaunchNeedle", uc.Acceleromter_Meter);
        var rev = uc.Acceleromter_Needle.AddComponent<Needle_Rotate>();
        rev.Accelerate_Lower_Limit = 290;
        rev.Accelerate_Higher_Limit = 310;
        rev._AS = uc.Acceleromter_Needle.AddComponent<AudioSource>();
        rev.needle = Picture(uc.Acceleromter_Needle, "launch needle");
        // The needle swaps between these sprites. The indicator starts with no sprite, so Host's
        // show skips it until one is set.
        rev.needleRed = new Sprite("launch needle red");
        rev.needleBlue = new Sprite("launch needle blue");
        rev.needleGreen = new Sprite("launch needle green");
        rev.indicator = Picture(Obj("Indicator", uc.Acceleromter_Meter), null);
        rev.early_indicator = new Sprite("launch: early");
        rev.perfect_indicator = new Sprite("launch: perfect!");
        rev.late_indicator = new Sprite("launch: late");
        // The RPM meter starts hidden. Its needle starts on the blue sprite, and needle_blue
        // reuses that same sprite object.
        uc.Rpm_Meter = Obj("RpmMeter", uc.Meter, false);
        uc.Rpm_Needle = Obj("RpmNeedle", uc.Rpm_Meter);
        uc.needle = Picture(uc.Rpm_Needle, "rpm needle blue");
        uc.needle_blue = uc.needle.sprite;
        uc.needle_green = new Sprite("rpm needle green");
        uc.needle_red = new Sprite("rpm needle red");
        uc.PerfectPatch = Obj("PerfectPatch", uc.Rpm_Meter);
        // These buttons sit under the hidden RPM meter, so they are inactive in the hierarchy
        // until the meter is shown.
        Button("GearUp", uc.Rpm_Meter, uc.Btn_GearUp);
        Button("GearDown", uc.Rpm_Meter, uc.Btn_GearDown);

        uc.Start_Bar = Label("StartBar", "Get ready: 3, 2, 1... hold the pedal to rev.", canvas);
        Button("Go", uc.Start_Bar, uc.Btn_Start_Input);
        uc.Btn_Pause = Button("Pause", canvas, uc.Pause_Btn);
        uc.Level_Pause = Label("PausePanel", "Paused", canvas, false);
        Button("Resume", uc.Level_Pause, uc.Btn_Resume);
        Button("Restart", uc.Level_Pause, uc.Btn_Restart);
        Button("Menu", uc.Level_Pause, uc.GoToMainMenu);
        uc.Level_Complete = Results("CompletePanel", "You won!", uc);
        uc.Level_Fail = Results("FailPanel", "You lost!", uc);
        uc.Level_Load = Label("LoadPanel", "Loading...", canvas, false);
        uc.Toturial_level = Label("TutorialPanel", "Tutorial complete!", canvas, false);
        Button("Next", uc.Toturial_level, uc.LoadNextLevel);
        uc.FocusPanel = Label("FocusPanel", "(focus)", canvas, false);
        // The lambda passes the panel itself to RemoveFoucus.
        Button("GotIt", uc.FocusPanel, () => uc.RemoveFoucus(uc.FocusPanel));
        uc.RestrictPrompt = Label("RestrictPrompt", "Restricted area! Stay on the track.", canvas, false);
        uc.RestrictPrompt.AddComponent<UI_Shaker>().shakeStrength = 6f;
        return uc;
    }

    /// <summary>A shift result that slides in when shown and hides itself at the end.</summary>
    static GameObject ShiftResult(string name, string caption, GameObject parent)
    {
        // The result starts hidden. Enabling it starts the slide from 20 units below, and the end
        // event hides it again, ready for the next shift.
        var result = Label(name, caption, parent, false);
        var slide = result.AddComponent<LerpPosition>();
        slide.initialPosition = new Vector3(0, -20, 0);
        slide.lerpDuration = 1f;
        slide.startOnEnable = true;
        slide.lerpEndEvent = new CustomEvents();
        slide.lerpEndEvent.AddListener(() => result.SetActive(false));
        return result;
    }

    static GameObject Results(string name, string caption, UIController uc)
    {
        // The win and lose panels are built alike: both hang under the canvas and start hidden.
        var panel = Label(name, caption, uc.gameObject, false);
        var values = panel.AddComponent<GameEndValues>();
        racerInfo Info(string who)
        {
            // Adds a caption label, then returns three empty Texts (name, time, speed) for
            // GameEndValues to fill.
            Label(who, who + ":", panel);
            return new racerInfo { player_Name = Text(who + "Name", panel), race_Time = Text(who + "Time", panel), top_Speed = Text(who + "Speed", panel) };
        }
        values.playerInfo = Info("You");
        values.opponentInfo = Info("Rival");
        Label("BestLabel", "Best time:", panel);
        values.best_Record = Text("Best", panel);
        Button("Next", panel, uc.LoadNextLevel);
        Button("Restart", panel, uc.Btn_Restart);
        Button("Menu", panel, uc.GoToMainMenu);
        return panel;
    }
}
