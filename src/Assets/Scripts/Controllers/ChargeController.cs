/*
 * Keeps the square root of a charge and rescales the object with it. Setting Charge stores the
 * root and multiplies the x and y scale by the ratio of the new root to the old one, leaving z
 * alone. For example, going from charge 1 to 4 moves the root from 1 to 2 and doubles the x and y
 * scale.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Interfaces;
using Assets.Scripts.Managers;
using Assets.Scripts.Share;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Scripts.Controllers
{
    public class ChargeController : BetterBehaviour, ICharge
    {
        [Serialize, Hide]
        float charge = 1f;
        public virtual bool PlusSign { get { return false; } }
        [Show]
        public float Charge
        {
            // The field holds the root, so squaring it gives back the value that was set.
            get { return charge * charge; }
            set
            {
                Vector3 scale = gameObject.transform.localScale;
                float prevCharge = charge;
                charge = Mathf.Sqrt(value);
                // Coming from zero, the old factor is taken as 1 to avoid dividing by zero.
                if (Mathf.Abs(prevCharge) < Mathf.Epsilon)
                    prevCharge = 1f;
                // At zero charge, the old factor is divided out instead of multiplying by zero, so
                // x and y keep their base size rather than collapsing.
                if (Mathf.Abs(charge) < Mathf.Epsilon)
                    gameObject.transform.localScale = new Vector3(scale.x / prevCharge, scale.y / prevCharge, scale.z);
                else
                {
                    gameObject.transform.localScale = new Vector3(scale.x / prevCharge * charge, scale.y / prevCharge * charge, scale.z);
                }
            }
        }
    }
}
