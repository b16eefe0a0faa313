/*
 * Enumerates capture approaches, each in asynchronous and synchronous variants: AppCapture,
 * ReadPixels and RenderToTex.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Scripts.Share
{
    public enum CaptureMethod
    {
        AppCapture_Asynch,
        AppCapture_Synch,
        ReadPixels_Asynch,
        ReadPixels_Synch,
        RenderToTex_Asynch,
        RenderToTex_Synch,
    }
}
