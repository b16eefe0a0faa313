/*
 * Saves the world x, y and z Euler angles alongside the shared properties. On load, x and y are
 * optional and fall back to 0 when they cannot be read, so data holding only "angle" still loads.
 * The z angle is required, and a failure to read it is wrapped in a generic object read error.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Level.Extensions;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class SaveLoadRectWrapper : SaveLoadShareWrapper
    {
        private const string ANGLE_NAME = "angle";
        private const string ANGLE_NAME_Y = "angleY";
        private const string ANGLE_NAME_X = "angleX";

        public override Dictionary<string, object> Save()
        {
            var dict = base.Save();

            float angle = gameObject.transform.eulerAngles.z;

            dict.Add(ANGLE_NAME, angle);

            float angleY = gameObject.transform.eulerAngles.y;

            dict.Add(ANGLE_NAME_Y, angleY);

            float angleX = gameObject.transform.eulerAngles.x;
            dict.Add(ANGLE_NAME_X, angleX);

            return dict;
        }

        public override void Load(Dictionary<string, object> savedProps)
        {
            base.Load(savedProps);

            float angleX;
            float angleY;

            // Any exception while reading x is treated as a missing value. The same applies to y
            // below.
            try
            {
                angleX = savedProps.LoadFloatProp(ANGLE_NAME_X);
            }
            catch (Exception)
            {
                angleX = 0;
            } 
            try
            {
                angleY = savedProps.LoadFloatProp(ANGLE_NAME_Y);
            }
            catch (Exception)
            {
                angleY = 0;
            }

            try
            {
                // All three angles are applied in a single world-space assignment, after both
                // fallbacks have been resolved.
                gameObject.transform.eulerAngles = new Vector3(angleX, angleY, savedProps.LoadFloatProp(ANGLE_NAME));
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка чтения объекта", e);
            }
        }
    }
}
