// Stand-in for the camera effect packages (Standard Assets' MotionBlur and the Camera Filter
// Pack's radial blur): state only.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : Behaviour
    {
        public float blurAmount;
    }
}

public class CameraFilterPack_Blur_Radial_Fast : Behaviour
{
    public float Intensity;
}
