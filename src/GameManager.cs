/*
 * Runs one drag race. Awake spawns the player car through the vehicle menu and activates only the
 * chosen opponent, and Start and _Wait freeze both cars as kinematic and give their
 * start-to-finish distances to the distance calculator. Other scripts talk to it through public
 * static flags (GameStart, the shift and prompt flags, Give_Boost, Update_Meter). Update reads
 * these flags and turns them into UI changes, and most of them are cleared in the same frame.
 * Start_Input resolves _Inputs and _Motor, so boosts, gear changes and the FixedUpdate input paths
 * depend on it having run. Reset clears the statics between reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Firebase.Analytics;

public class GameManager : MonoBehaviour {

    public UIController uicontroller;
    /// <summary>
    /// Static copy of uicontroller, set in Awake, so the static helpers lower down can reach the UI
    /// without an instance.
    /// </summary>
    public static UIController UC;

    public string Txt_Chapter;
    public string Txt_LvlDescription;
    public string Txt_Task;
    public string StartPanelText;
    public string[] Dialouges_Story;
    public string[] Starting_Story;

    public int TotalGears = 5;
    /// <summary>
    /// Starts in first gear. GearUp stops at TotalGears, and at that gear Update shows no shift
    /// prompts.
    /// </summary>
    private int CurrentGear = 1;

    public static string LevelFailed_Cause;

    public static int Accelerate_Speed;
    public static int Brake_Speed;
    public static int Reverse_Speed;

    public int _Index;

    /// <summary>
    /// Static, so it outlives scene loads; Awake spawns the player car with it.
    /// </summary>
    public static int Car_Index;
    public VehicleMenu VM;
    public GameObject Current_Car;
    Car_Inputs_Custom _Inputs;

    public static bool Continous_Acc;
    public Transform target;
    public static Transform _target;

    public static bool GameOver;
    public static bool Give_Boost;
    public bool Start_Acc;
    public bool Accelerate_Pressed;
    /// <summary>
    /// Drag put on the opponent when a boost fires with GiveEnemyDrag. Boost_Func then takes 0.05
    /// off it every 0.25 s, so 0.25 lasts about five steps.
    /// </summary>
    public float Drag_Value = 0.25f;
    /// <summary>
    /// Replaces the motor power when a boost fires with GivePlayerBoost.
    /// </summary>
    public float Boost_Value = 0.25f;
    float Rpm_Value;
    public static bool Update_Meter;
    public bool Perfect_Accelerate;

    public static bool GameStart;
    public static bool Early_Shift, Perfect_Shift, Late_Shift;
    public static bool Early_Prompt, Perfect_Prompt, Late_Prompt;

    public GameObject TireScreech;
    public GameObject Engine;

    Vector3 currentAngle;

    /// <summary>
    /// Set in Awake to this component; TriggerSystem reaches the race through it.
    /// </summary>
    public static GameManager GM = null;
    public GameObject MainCamera;

    public GameObject Enemy_Car;
    public GameObject[] Enemy_Cars;
    /// <summary>
    /// Index into Enemy_Cars of the opponent to race, static so it outlives scene loads.
    /// </summary>
    public static int Enemy_Index;
    Rigidbody _Rigidbody_Enemy;
    public bool GivePlayerBoost;
    public bool GiveEnemyDrag;
    Motor _Motor;

    string TimeToShow;
    float raceTime;
    /// <summary>
    /// Motor power read in Start_Input before any launch boost changes it.
    /// </summary>
    public float initialEnginePower;

    public GameObject Destination;
    Distance_Calculator _DistanceCalculator;

    public GameObject Starting_Anim;
    public AudioSource _AS;
    public bool isToturial;

    public static bool ChangeGear;
    public GameObject tireSmoke;

    public racerValues playerValues, opponentValues;

    public static int RatePopUpCounter;
    public static bool DontShowPop;
    public bool AI_Won;
    public GameObject reflection;
    public Vector3 reflection_position;

    public MotionBlur motionBlur;

    void Awake () {
        // Statics survive scene reloads, so the flags, timer and timescale are reset here;
        // TriggerSystem may have left time frozen at zero after the last race.
        GM = GetComponent<GameManager> ();

        Update_Meter = false;
        GameOver = false;
        TriggerSystem.Timer = false;
        Time.timeScale = 1f;

        _target = target;

        // Spawns the player car; VM.newVehicle is then read by _Wait and Start_Input.
        VM.SpawnVehicle(Car_Index);

        UC = uicontroller;
        UC.Txt_Chapter.text = Txt_Chapter;
        UC.Txt_LvlDescription.text = Txt_LvlDescription;
        UC.Txt_Task.text = Txt_Task;

        // Tutorial scenes have no opponent, so _Rigidbody_Enemy stays unset and every enemy access
        // below is guarded by isToturial, or by a null check where isToturial may have been cleared.
        if (!isToturial)
        {
            // Every candidate opponent is hidden, then only the one at Enemy_Index is shown. An
            // index outside the array throws here.
            for (int i = 0; i < Enemy_Cars.Length; i++)
            {
                Enemy_Cars[i].SetActive(false);
            }
            Enemy_Car = Enemy_Cars[Enemy_Index];

            // Unparented so the opponent moves in world space, independent of the object it was
            // placed under.
            Enemy_Car.transform.parent = null;
            Enemy_Car.SetActive(true);

            _Rigidbody_Enemy = Enemy_Car.GetComponent<Rigidbody>();
        }
    }

    public void giveReflection() {

    }

    void Start ()
    {
        // Forces a fixed 1024x576 full-screen resolution for every race.
        Screen.SetResolution(1024, 576, true);
        // The intro animation is held at speed zero until _Wait releases it half a second later.
        Starting_Anim.GetComponent<Animator>().speed = 0;
        UC.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        _DistanceCalculator = GetComponent<Distance_Calculator>();

        opponentValues.player_Name = MainMenuController.opponentName;

        motionBlur = MainCamera.GetComponent<MotionBlur>();

        StartCoroutine("_Wait");
        // The level is logged by build index, so scene 3 logs "Level3".
        FirebaseAnalytics.LogEvent("LevelProgression", "Started", "Level" + SceneManager.GetActiveScene().buildIndex);
    }

    IEnumerator _Wait()
    {
        yield return new WaitForSeconds(0.5f);
        Starting_Anim.GetComponent<Animator>().speed = 1f;
        // Kinematic cars cannot move until Start_Input turns their physics back on.
        VM.newVehicle.GetComponent<Rigidbody>().isKinematic = true;
        _DistanceCalculator.PlayerCar = VM.newVehicle;
        // Total distance is the straight-line distance from the spawn point to the destination.
        _DistanceCalculator.Player_TotalDistance = Vector3.Distance(VM.newVehicle.transform.position, Destination.transform.position);

        if (!isToturial)
        {
            _Rigidbody_Enemy.isKinematic = true;
            _DistanceCalculator.EnemyCar = Enemy_Car;
            _DistanceCalculator.Enemy_TotalDistance = Vector3.Distance(Enemy_Car.transform.position, Destination.transform.position);
        }

    }

    public void levelComplete(float wait)
    {
        StartCoroutine("LevelComplete_Co", wait);
    }

    public void levelFail(float wait)
    {
        StartCoroutine("LevelFail_Co", wait);
    }

    void Update ()
    {
        // Blur grows linearly with speed: 150 gives 0.5 and 300 gives 1.
        motionBlur.blurAmount = VM.currentSpeed / 300f;

        // One-shot launch: GameStart, set by other scripts, enables camera control, swaps the
        // engine sound for tire screech, hides the start bar, launches the race, then clears
        // itself.
        if (GameStart)
        {
            MainCamera.transform.parent.parent.GetComponent<CameraControl>().enabled = true;
            Engine.SetActive(false);

            TireScreech.SetActive(true);

            UC.Start_Bar.SetActive(false);
            Start_Input();

            GameStart = false;
        }
        // Only one shift result is handled per frame, checked in the order early, perfect, late.
        // Each flag is cleared after its frame, and its badge is only ever activated here, never
        // hidden.
        if (Early_Shift)
        {
            ////Early Shift
            if (!UC.Early_Obj.activeInHierarchy)
            {
                UC.Early_Obj.SetActive(true);
            }

            Early_Shift = false;
        }
        else if (Perfect_Shift)
        {
            ////Perfect Shift
            if (!UC.Perfect_Obj.activeInHierarchy)
            {
                UC.Perfect_Obj.SetActive(true);
            }

            Perfect_Shift = false;
        }
        else if (Late_Shift)
        {
            ////Late Shift
            if (!UC.Late_Obj.activeInHierarchy)
            {
                UC.Late_Obj.SetActive(true);
            }

            Late_Shift = false;
        }

        // Runs once per raise of the flag. It needs _Inputs, and _Motor when GivePlayerBoost is
        // set, so Start_Input must have run before it.
        if (Give_Boost)
        {

            // The null check covers scenes where no opponent rigidbody was set up.
            if (GiveEnemyDrag && _Rigidbody_Enemy != null)
            {
                _Rigidbody_Enemy.drag = Drag_Value;
                StartCoroutine("Boost_Func");
            }
            if (GivePlayerBoost)
            {
                _Motor.power = Boost_Value;
            }
            _Inputs.StartCoroutine("Give_Boost");
            MainCamera.GetComponent<BoostCamera>().StartBoost();
            Give_Boost = false;
        }

        // Prompt flags are never cleared here, so each prompt stays visible while its flag holds
        // and is hidden once the flag drops.
        if (Perfect_Prompt)
        {
            if (CurrentGear < TotalGears)
            {
                // The tutorial gear hint shows only once, because clearing isToturial stops this
                // branch from running again.
                if (isToturial && ChangeGear)
                {
                    UC.Gear_Prompt.SetActive(true);
                    ChangeGear = false;
                    isToturial = false;
                }

                if (!UC.Shift_Perfect_Prompt.activeInHierarchy)
                {
                    // The needle sprite follows whichever prompt was shown last.
                    UC.needle.sprite = UC.needle_green;
                    UC.Shift_Perfect_Prompt.SetActive(true);
                }
            }
        }
        else if (!Perfect_Prompt && UC.Shift_Perfect_Prompt.activeInHierarchy)
        {
            UC.Shift_Perfect_Prompt.SetActive(false);
        }

        if (Early_Prompt)
        {
            if (!UC.Shift_Early_Prompt.activeInHierarchy && CurrentGear < TotalGears)
            {
                UC.needle.sprite = UC.needle_blue;
                UC.Shift_Early_Prompt.SetActive(true);
            }
        }
        else if (!Early_Prompt && UC.Shift_Early_Prompt.activeInHierarchy)
        {
            UC.Shift_Early_Prompt.SetActive(false);
        }


        if (Late_Prompt)
        {
            if (!UC.Shift_Late_Prompt.activeInHierarchy && CurrentGear < TotalGears)
            {
                UC.needle.sprite = UC.needle_red;
                UC.Shift_Late_Prompt.SetActive(true);
            }
        }
        else if (!Late_Prompt && UC.Shift_Late_Prompt.activeInHierarchy)
        {
            UC.Shift_Late_Prompt.SetActive(false);
        }

        // The race time counts up from zero while the timer is on.
        if (TriggerSystem.Timer)
        {
            // The clock runs only while TriggerSystem.Timer is on: Start_Input sets it, and the
            // finish trigger or a level fail clears it.
            raceTime += Time.deltaTime;
            UC.Txt_TimerText.text = FormatTime(raceTime);
            // Top speed is the highest meter speed seen while the clock runs.
            playerValues.top_Speed = Mathf.Max(playerValues.top_Speed, VM.currentSpeed);
        }

    }

    /// <summary>
    /// Also stores the time in playerValues. Shows seconds within the minute and hundredths: 65.437
    /// gives intTime 65, seconds 5 and fraction 43.7, so the text is "05 : 44".
    /// </summary>
    string FormatTime(float time)
    {
        playerValues.race_Time = time;

        int intTime = (int)time;
        int seconds = intTime % 60;
        float fraction = time * 100;
        fraction = (fraction % 100);

        // A fraction of 99.5 or more would round to "100", so it is shown as 00.
        if (fraction >= 99.5f)
        {
            fraction = 0;
        }

        return seconds.ToString("00") + " : " + fraction.ToString("00");
    }

    /// <summary>
    /// Every 0.25 s takes 0.05 off the opponent's drag, clamps it at zero, and starts itself again
    /// while drag is still above zero.
    /// </summary>
    IEnumerator Boost_Func()
    {
        yield return new WaitForSeconds(0.25f);
        if (_Rigidbody_Enemy.drag > 0)
        {
            _Rigidbody_Enemy.drag -= 0.05f;
            if (_Rigidbody_Enemy.drag < 0f)
            {
                _Rigidbody_Enemy.drag = 0;
            }
            StartCoroutine("Boost_Func");
        }
        else
        {
            StopCoroutine("Boost_Func");
        }
    }

    private void FixedUpdate()
    {


        // Once launched, the held accelerate button is passed to the car inputs on each physics
        // step: Acc_Down while held, Acc_Up otherwise.
        if (Start_Acc && Accelerate_Pressed)
        {
            _Inputs.Acc_Down();
        }
        else if (Start_Acc && !Accelerate_Pressed)
        {
            _Inputs.Acc_Up();

        }

        if (Update_Meter)
        {

            Rpm_Value = _Inputs.Engine.targetPitch;
            // Pitch is scaled by 80 into degrees, so a pitch of 1.5 sends the needle toward -120
            // on z.
            float newRotation = 8 * Rpm_Value * 10;

            // z moves 10% of the way to the target on each step, which smooths the needle; x and y
            // ease toward zero.
            currentAngle = new Vector3(
                 Mathf.LerpAngle(currentAngle.x, 0, Time.deltaTime),
                 Mathf.LerpAngle(currentAngle.y, 0, Time.deltaTime),
                 Mathf.LerpAngle(currentAngle.z, -newRotation, 0.1f));

            UC.Rpm_Needle.transform.eulerAngles = currentAngle;

            // The same scale as the needle keeps the perfect zone lined up with the needle's angle.
            var PerfectPatchRotation = 8 * _Inputs.Early_Shift_Value * 10;

            UC.PerfectPatch.transform.eulerAngles = new Vector3(0, 0, -PerfectPatchRotation);
        }
    }

    /// <summary>
    /// Launches the race: it enables physics on both cars, starts the timer, and swaps the launch
    /// meter for the RPM meter. It launches once: Go, Return and the countdown's end all call it.
    /// </summary>
    public void Start_Input()
    {
        if (Start_Acc)
            return;
        Current_Car = VM.newVehicle;
        _Inputs = Current_Car.GetComponent<Car_Inputs_Custom>();
        TriggerSystem.Timer = true;
        Start_Acc = true;

        // Physics turns on and drag is cleared, so the car is free to move from this point.
        Current_Car.GetComponent<Rigidbody>().isKinematic = false;
        Current_Car.GetComponent<Rigidbody>().drag = 0;

        if (!isToturial)
        {
            // The opponent is marked as racing again; TriggerSystem sets this back to true when
            // the AI crosses the finish.
            Enemy_Car.GetComponent<AI_Controller>().raceCompleted = false;
            _Rigidbody_Enemy.isKinematic = false;
        }

        UC.Rpm_Meter.SetActive(true);
        UC.Acceleromter_Meter.SetActive(false);

        // The RPM needle starts at the launch meter's angle, and currentAngle starts from it too,
        // so the FixedUpdate lerp continues from there instead of jumping.
        UC.Rpm_Needle.transform.eulerAngles = UC.Acceleromter_Needle.transform.eulerAngles;
        currentAngle = UC.Rpm_Needle.transform.eulerAngles;

        Update_Meter = true;

        _Motor = Current_Car.GetComponentInChildren<GasMotor>();
        initialEnginePower = _Motor.power;
        Current_Car.GetComponent<VehicleAssist>().enabled = true;
        UC.needle.sprite = UC.needle_blue;

        // A perfect launch sets power to 1 and raises Give_Boost, and Update then applies the
        // boost.
        if (Perfect_Accelerate)
        {
            _Motor.power = 1;
            Give_Boost = true;
            Perfect_Accelerate = false;
            Current_Car.GetComponent<Car_Inputs_Custom>().StartCoroutine("_tireScreech");
        }
        else
        {
            _Motor.power = initialEnginePower;
        }

        // Both cars' TireTrigger children are turned off once the race starts.
        if (Current_Car != null)
            Current_Car.transform.Find("TireTrigger").gameObject.SetActive(false);

        if (Enemy_Car != null)
            Enemy_Car.transform.Find("TireTrigger").gameObject.SetActive(false);

        MainCamera.GetComponentInParent<RandomLerp>().startLerp();
    }

    public void GearUp()
    {
        // At TotalGears the call does nothing, and nothing is passed on to the inputs.
        if (CurrentGear < TotalGears)
        {
            UC.needle.sprite = UC.needle_blue;
            CurrentGear += 1;
            _Inputs.GearUp();
        }
    }

    /// <summary>
    /// Gear down lowers CurrentGear, not below first, so the cap in GearUp follows the gear.
    /// </summary>
    public void GearDown()
    {
        UC.needle.sprite = UC.needle_blue;
        if (CurrentGear > 1)
            CurrentGear -= 1;
        // Passed on to the inputs even when already in first gear.
        _Inputs.GearDown();
    }

    /// <summary>
    /// Shows the focus panel and moves Obj under it. The one-argument RemoveFocus only hides the
    /// panel and leaves Obj there, while the two-argument overload moves Obj back under ParentObj.
    /// </summary>
    public static void ChangeFoucs(GameObject Obj)
    {
        UC.FocusPanel.SetActive(true);
        Obj.transform.parent = UC.FocusPanel.transform;
    }

    public static void RemoveFocus(GameObject Obj)
    {
        UC.FocusPanel.SetActive(false);
    }

    public static void RemoveFocus(GameObject Obj, GameObject ParentObj)
    {
        UC.FocusPanel.SetActive(false);
        Obj.transform.parent = ParentObj.transform;
    }

    public static void Change_Task(string task)
    {
        UC.Txt_Task.text = task;
    }

    /// <summary>
    /// The delay is counted in scaled time; TriggerSystem passes 0.
    /// </summary>
    IEnumerator LevelComplete_Co(float wait)
    {
        yield return new WaitForSeconds(wait);
        UC.LevelComplete();
    }

    IEnumerator LevelFail_Co(float wait)
    {
        yield return new WaitForSeconds(wait);
        UC.LevelFail();
    }

    public static void AreaUnAvailable()
    {
        UC.Restrict_();
    }

    /// <summary>
    /// Clears the static race state before a scene reload.
    /// </summary>
    public static void Reset()
    {
        // Car_Index, Enemy_Index, RatePopUpCounter, DontShowPop and LevelFailed_Cause are not
        // reset, so they carry over into the reloaded scene.
        Accelerate_Speed = 0;
        Brake_Speed = 0;
        Reverse_Speed = 0;
        Continous_Acc = false;

        GameOver = false;
        Give_Boost = false;
        Update_Meter = false;

        GameStart = false;
        Early_Shift = false;
        Perfect_Shift = false;
        Late_Shift = false;
        Early_Prompt = false;
        Perfect_Prompt = false;
        Late_Prompt = false;
        ChangeGear = false;

        TriggerSystem.Timer = false;
    }
}
