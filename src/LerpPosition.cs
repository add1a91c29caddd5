using UnityEngine;
 
 /// <summary>
 /// Moves and rotates this object in local space from an initial pose to a final pose over
 /// lerpDuration seconds, then fires lerpEndEvent once. The move only starts from OnEnable when
 /// startOnEnable is set. SetInitialTransform and SetFinalTransform capture the current pose as
 /// either endpoint, with angles wrapped for Euler lerping.
 /// </summary>
 public class LerpPosition : MonoBehaviour
 {
     public Vector3 initialEulerAngles;
     public Vector3 initialPosition;
     public Vector3 finalEulerAngles;
     public Vector3 finalPosition;
     private float lerpStartTime;
     private bool isLerping = false;
     public float lerpDuration = 5.0f;
 
     public CustomEvents lerpEndEvent;
     public bool startOnEnable;
     void OnEnable ()
     {
         if(startOnEnable)
         {
             lerpStartTime = 0f;
             isLerping = true;
         }
     }
 
     void Update ()
     {
         if(isLerping)
         {
             // Despite its name, this field accumulates elapsed time rather than holding a start
             // time.
             lerpStartTime += Time.deltaTime;
 
             float progression = lerpStartTime/lerpDuration;
 
             // Vector3.Lerp clamps progression, so the last frame lands exactly on the final pose
             // even if progression overshoots 1.
             transform.localPosition = Vector3.Lerp(initialPosition, finalPosition, progression);
             transform.localEulerAngles = Vector3.Lerp(initialEulerAngles, finalEulerAngles, progression);
 
             if(progression >= 1.0f)
             {
                isLerping = false;
                lerpEndEvent.Invoke();
             }
         }
     }

     public void SetInitialTransform(){
        initialEulerAngles = WrapAngle(transform.localEulerAngles);
        initialPosition = transform.localPosition;
     }

     public void SetFinalTransform(){
        finalEulerAngles = WrapAngle(transform.localEulerAngles);
        finalPosition = transform.localPosition;
     }

     /// <summary>
     /// Maps each angle into the range -180..180, so Euler lerping takes the short way round. For
     /// example, 350 becomes -10, and a lerp from -10 to 10 passes through 0 rather than 180.
     /// Negative inputs keep their sign under %.
     /// </summary>
     Vector3 WrapAngle(Vector3 angle){
        float x; 
        float y; 
        float z;
        angle.x %= 360;
        if (angle.x > 180)
            x = angle.x - 360;
        else x = angle.x;
        angle.y %= 360;
        if (angle.y > 180)
            y = angle.y - 360;
        else y = angle.y;
        angle.z %= 360;
        if (angle.z > 180)
            z = angle.z - 360;
        else z = angle.z;

        return new Vector3(x,y,z);
    }
 }
