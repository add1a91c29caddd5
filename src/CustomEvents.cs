using UnityEngine.Events;

/// <summary>
/// An event set up in the inspector, fired by Fade_Call and LerpPosition.
/// </summary>
[System.Serializable]
public class CustomEvents : UnityEvent {
}
