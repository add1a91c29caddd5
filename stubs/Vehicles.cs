// Stand-in for the vehicle physics package: a plain car model. VehicleParent pushes its Rigidbody
// forward from the motor's power (more while boosting) up to the top speed of the current gear;
// the motor's pitch is the speed against that top speed.
using UnityEngine;

public class VehicleParent : MonoBehaviour
{
    public float acceleration = 10f;
    public float boostFactor = 2f;
    float accelInput;
    bool boosting;

    public void SetAccel(float f) { accelInput = f; }
    public void SetBoost(bool boost) { boosting = boost; }

    void FixedUpdate()
    {
        var body = GetComponent<Rigidbody>();
        var motor = GetComponentInChildren<Motor>();
        var gearbox = GetComponentInChildren<GearboxTransmission>();
        float top = gearbox.gears[gearbox.currentGear];
        float speed = body.velocity.magnitude;
        if (!body.isKinematic && accelInput > 0 && speed < top)
            speed = Mathf.Min(top, speed + accelInput * motor.power * acceleration * (boosting ? boostFactor : 1) * Time.deltaTime);
        motor.targetPitch = speed / top;
        if (gearbox.automatic && motor.targetPitch >= 1) gearbox.Shift(1);
        if (!body.isKinematic) body.velocity = transform.forward * speed;
    }
}

public class Motor : MonoBehaviour
{
    public float power = 1f;
    public float targetPitch;
}

public class GasMotor : Motor { }

public class GearboxTransmission : MonoBehaviour
{
    /// <summary>Top speed of each gear in m/s.</summary>
    public float[] gears = { 15f, 25f, 35f, 45f, 55f };
    public int currentGear;
    public bool automatic;

    public void Shift(int dir)
    {
        currentGear = System.Math.Max(0, System.Math.Min(gears.Length - 1, currentGear + dir));
    }
}

/// <summary>Drives its car flat out while enabled.</summary>
public class FollowAI : MonoBehaviour
{
    void FixedUpdate() { GetComponent<VehicleParent>().SetAccel(1); }
    void OnDisable() { GetComponent<VehicleParent>().SetAccel(0); }
}

public class VehicleAssist : MonoBehaviour { }

public class CameraControl : MonoBehaviour { }

/// <summary>Spawns the chosen car at the menu's place and reports its speed in km/h.</summary>
public class VehicleMenu : MonoBehaviour
{
    public GameObject[] vehicles;
    public GameObject newVehicle;
    public float currentSpeed => newVehicle == null ? 0 : newVehicle.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;

    public void SpawnVehicle(int vehicle)
    {
        newVehicle = Instantiate(vehicles[vehicle]);
        newVehicle.transform.position = transform.position;
        newVehicle.transform.eulerAngles = transform.eulerAngles;
    }
}
