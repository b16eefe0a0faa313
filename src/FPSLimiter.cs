/*
 * Sets Unity's target frame rate to MaxFps (50 unless changed) once, on Awake.
 */
using UnityEngine;

public class FPSLimiter : MonoBehaviour
{
    public int MaxFps = 50;

    private void Awake()
    {
        Application.targetFrameRate = MaxFps;
    }
}
