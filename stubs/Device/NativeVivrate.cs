// Stand-in for the device vibration plug-in: prints the vibration.
using UnityEngine;

public class NativeVivrate : MonoBehaviour
{
    public void Vibrate(long ms)
    {
        Debug.Log("vibrate " + ms + " ms");
    }
}
