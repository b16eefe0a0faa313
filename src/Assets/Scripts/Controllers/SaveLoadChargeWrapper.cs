/*
 * Adds the charge value of this object's ICharge component to the shared save/load wrapper. Save
 * appends it under "charge", and Load restores it after the base properties. GetScaleCoef turns
 * the charge into a uniform scale. Each method looks up ICharge again on every call and throws if
 * it is missing.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Interfaces;
using Assets.Scripts.Level.Extensions;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    [RequireComponent(typeof (ICharge))]
    public class SaveLoadChargeWrapper : SaveLoadShareWrapper
    {
        private const string CHARGE_NAME = "charge";

        public override Vector2 GetScaleCoef()
        {
            var iCharge = Utils.GetInterface<ICharge>(gameObject);
            if (iCharge == null)
            {
                throw new Exception("Скрипт расположен на объекте с отсуствующим интерфейсом ICharge");
            }

            // The scale shrinks with the square root of the charge: charge 4 gives 0.5, and charge
            // 0.25 gives 2.
            float charge = 1.0f / Mathf.Sqrt(iCharge.Charge);

            return new Vector2(charge, charge);
        }

        public override Dictionary<string, object> Save()
        {
            var dict = base.Save();

            var iCharge = Utils.GetInterface<ICharge>(gameObject);
            if (iCharge == null)
            {
                throw new Exception("Скрипт расположен на объекте с отсуствующим интерфейсом ICharge");
            }
            // Add throws if the base dictionary already holds the "charge" key.
            dict.Add(CHARGE_NAME, iCharge.Charge);
            return dict;
        }

        public override void Load(Dictionary<string, object> savedProps)
        {
            base.Load(savedProps);
            // base.Load runs outside this try, so its errors pass through unwrapped. A missing
            // component or a missing charge value is wrapped in a generic object read error.
            try
            {
                var iCharge = Utils.GetInterface<ICharge>(gameObject);
                if (iCharge == null)
                {
                    throw new Exception("Скрипт расположен на объекте с отсуствующим интерфейсом ICharge");
                }
                iCharge.Charge = savedProps.LoadFloatProp(CHARGE_NAME);
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка чтения объекта", e);
            }
        }
    }
}
