/*
 * Adds the mirror count and z rotation to the shared saved properties and restores both on load.
 * MirrorContainer builds its pieces from MirrorCount in Start, so the count must be loaded before
 * that runs. If the component is missing, both Save and Load throw. Load wraps any error from
 * reading the count or angle in a generic object read error.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Level.Extensions;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    class SaveLoadMirrorContainerWrapper : SaveLoadShareWrapper
    {
        private const string MIRROR_COUNT_NAME = "mirrorCount";
        private const string ANGLE_NAME = "angle";

        private MirrorContainer GetMirrorContainer()
        {
            MirrorContainer iMirror = gameObject.GetComponent<MirrorContainer>();
            if (iMirror == null)
            {
                throw new Exception("Скрипт расположен на объекте с отсуствующим компонентом MirrorContainer");
            }
            return iMirror;
        }

        public override Dictionary<string, object> Save()
        {
            var dict = base.Save();

            MirrorContainer mirror = GetMirrorContainer();
            dict.Add(MIRROR_COUNT_NAME, mirror.MirrorCount);

            // Uses the world z angle, which Unity reports in the range 0 to 360. Load writes it
            // back as a world angle too.
            float angle = gameObject.transform.eulerAngles.z;
               
            dict.Add(ANGLE_NAME, angle);

            return dict;
        }

        public override void Load(Dictionary<string, object> savedProps)
        {
            base.Load(savedProps);
            try
            {
                MirrorContainer mirror = GetMirrorContainer();
                mirror.MirrorCount = savedProps.LoadIntProp(MIRROR_COUNT_NAME);

                // Restoring the angle sets world x and y rotation to zero.
                gameObject.transform.eulerAngles = new Vector3(0, 0, savedProps.LoadFloatProp(ANGLE_NAME));
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка чтения объекта", e);
            }
        }
    }
}
