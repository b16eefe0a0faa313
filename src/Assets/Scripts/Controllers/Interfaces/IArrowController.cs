/*
 * Contract for an arrow with settable start and end points, angle, length and drag permission,
 * plus a read-only FingerGap.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Interfaces
{
    public interface IArrowController
    {
        Vector2 StartPoint { get; set; }
        Vector2 EndPoint { get; set; }
        float Angle { get; set; }
        float Length { get; set; }
        float FingerGap { get; }
        bool AllowDrag { get; set; }
    }
}
