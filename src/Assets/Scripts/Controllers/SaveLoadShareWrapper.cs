/*
 * Turns an object's type, position and scale, plus the settings of four optional movement
 * components, into a flat string-keyed dictionary, and writes such a dictionary back onto the
 * object. Save and Load share the key constants below, so each field is written and read under the
 * same string. For every component that is present, an on/off flag is stored, and its detailed
 * settings are stored only when it is on. Load mirrors this by reading the details only when the
 * restored flag is true. Both methods are virtual, and GetScaleCoef lets a subclass adjust the
 * saved scale.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Interfaces;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Level.Extensions;
using Assets.Scripts.Share;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Scripts.Controllers
{
    public class SaveLoadShareWrapper: BetterBehaviour, ILoadWrapper, ISaveWrapper
    {
        /// <summary>
        /// Keys for position, scale, step movement and rotation; Save and Load must use the
        /// identical string for each field.
        /// </summary>
        private const string X_NAME = "x";
        private const string Y_NAME = "y";
        private const string SCALE_X_NAME = "scaleX";
        private const string SCALE_Y_NAME = "scaleY";
        private const string ISON_NAME = "isOn";
        private const string MAXSHIFTX_NAME = "maxShiftX";
        private const string MAXSHIFTY_NAME = "maxShiftY";
        private const string SPEED_NAME = "speed";
        private const string UPMOVE_NAME = "upMove";
        private const string RIGHTMOVE_NAME = "rightMove";
        private const string ISROTATEON_NAME = "isRotateOn";
        private const string ROTATESPEED_NAME = "rotateSpeed";
        private const string ROTATEDIR_NAME = "rotateDir";
        private const string ROTATEANGLEFROM_NAME = "rotateAngleFrom";
        private const string ROTATEANGLETO_NAME = "rotateAngleTo";
        private const string ROTATEPIVOTX_NAME = "rotatePivotX";
        private const string ROTATEPIVOTY_NAME = "rotatePivotY";

        /// <summary>
        /// Jump keys differ from the step keys, so both components can sit in one dictionary
        /// without Add throwing on a duplicate key.
        /// </summary>
        private const string ISJumpON_NAME = "isJumpOn";
        private const string MAXJumpSHIFTX_NAME = "maxJumpShiftX";
        private const string MAXJumpSHIFTY_NAME = "maxJumpShiftY";
        private const string SPEEDJump_NAME = "speedJump";
        private const string SPEEDRETURNJump_NAME = "speedReturnJump";
        private const string UPJump_NAME = "upJump";
        private const string RIGHTJump_NAME = "rightJump";

        /// <summary>
        /// Keys for the jaws component, following the same flag-then-details layout.
        /// </summary>
        private const string ISJawsON_NAME = "isJawsOn";
        private const string JawsOFFSET_NAME = "JawsOffset";
        private const string SPEEDJaws_NAME = "speedJaws";
        private const string SPEEDRETURNJaws_NAME = "speedReturnJaws";

        /// <summary>
        /// Save multiplies each stored scale axis by this; e.g. scale (2,3) with a coefficient of
        /// (0.5,1) stores 1 and 3. The base value (1,1) stores the scale unchanged.
        /// </summary>
        public virtual Vector2 GetScaleCoef()
        {
            return Vector2.one;
        }

        /// <summary>
        /// Each of these getters returns the component on this same object, or null when there is
        /// none; callers test the result with Unity's bool conversion.
        /// </summary>
        private EnemySmallMovingScript GetEnemySmallMovingScriptContainer()
        {
            return gameObject.GetComponent<EnemySmallMovingScript>();
        }

        private JumpMovingScript GetJumpScriptContainer()
        {
            return gameObject.GetComponent<JumpMovingScript>();
        }

        private JawsMovingScript GetJawsScriptContainer()
        {
            return gameObject.GetComponent<JawsMovingScript>();
        }

        private RotateController GetRotateScriptContainer()
        {
            return gameObject.GetComponent<RotateController>();
        }

        /// <summary>
        /// Builds a new dictionary on each call. Components that are absent leave no keys at all,
        /// while components that are present but switched off store only their flag.
        /// </summary>
        public virtual Dictionary<string, object> Save()
        {
            // первый шаг - определяем тип элемента
            var gameObjectType = Utils.GetInterface<IGameObjectType<GameObjectTypes>>(gameObject);
            // Fails before anything is written if the object exposes no IGameObjectType.
            if (gameObjectType == null)
            {
                throw new Exception("Не могу определить тип");
            }
            var retResult = new Dictionary<string, object>();
            // The type is stored as the enum's name string; Load in this class does not read it.
            retResult.Add("type", gameObjectType.GameObjectType.ToString());

            // вытаскиваем координаты
            retResult.Add(X_NAME, gameObject.transform.position.x);
            // Only world x and y are saved; Load restores z as 0.
            retResult.Add(Y_NAME, gameObject.transform.position.y);

            var scale = Utils.DetermineScale(gameObject);
            var coef = GetScaleCoef();
            retResult.Add(SCALE_X_NAME, scale.x*coef.x);
            retResult.Add(SCALE_Y_NAME, scale.y*coef.y);

            // вытаскиваем параметры Шага
            var enemySmallMoving = GetEnemySmallMovingScriptContainer();
            // False when the component is absent, so no step keys are written.
            if (enemySmallMoving)
            {
                retResult.Add(ISON_NAME, enemySmallMoving.IsOn);
                // Details are written only when the component is on, so a reader must check the
                // flag before expecting them.
                if (enemySmallMoving.IsOn)
                {
                    retResult.Add(MAXSHIFTX_NAME, enemySmallMoving.maxShiftX);
                    retResult.Add(MAXSHIFTY_NAME, enemySmallMoving.maxShiftY);
                    retResult.Add(SPEED_NAME, enemySmallMoving.Speed);
                    retResult.Add(RIGHTMOVE_NAME, enemySmallMoving.rightMove);
                    retResult.Add(UPMOVE_NAME, enemySmallMoving.upMove);
                }
            }

            // вытаскиваем параметры Вращения
            var rotateController = GetRotateScriptContainer();
            // Rotation uses the same flag-then-details pattern, storing direction, angle range and
            // pivot.
            if (rotateController)
            {
                retResult.Add(ISROTATEON_NAME, rotateController.IsOn);
                if (rotateController.IsOn)
                {
                    retResult.Add(ROTATESPEED_NAME, rotateController.Speed);
                    retResult.Add(ROTATEDIR_NAME, rotateController.clockwise);
                    retResult.Add(ROTATEANGLEFROM_NAME, rotateController.angleFrom);
                    retResult.Add(ROTATEANGLETO_NAME, rotateController.angleTo);
                    retResult.Add(ROTATEPIVOTX_NAME, rotateController.pivotX);
                    retResult.Add(ROTATEPIVOTY_NAME, rotateController.pivotY);
                }
            }

            // вытаскиваем параметрыПрыжков
            var jumpMovingScript = GetJumpScriptContainer();
            // Jump stores its own return speed in addition to the step-like fields.
            if (jumpMovingScript)
            {
                retResult.Add(ISJumpON_NAME, jumpMovingScript.IsOn);
                if (jumpMovingScript.IsOn)
                {
                    retResult.Add(MAXJumpSHIFTX_NAME, jumpMovingScript.maxShiftX);
                    retResult.Add(MAXJumpSHIFTY_NAME, jumpMovingScript.maxShiftY);
                    retResult.Add(SPEEDJump_NAME, jumpMovingScript.Speed);
                    retResult.Add(SPEEDRETURNJump_NAME, jumpMovingScript.SpeedReturn);
                    retResult.Add(RIGHTJump_NAME, jumpMovingScript.rightMove);
                    retResult.Add(UPJump_NAME, jumpMovingScript.upMove);
                }
            }

            // вытаскиваем параметры Укусов
            var jawsMovingScript = GetJawsScriptContainer();
            if (jawsMovingScript)
            {
                retResult.Add(ISJawsON_NAME, jawsMovingScript.IsOn);
                if (jawsMovingScript.IsOn)
                {
                    retResult.Add(JawsOFFSET_NAME, jawsMovingScript.offsetAngle);
                    retResult.Add(SPEEDJaws_NAME, jawsMovingScript.Speed);
                    retResult.Add(SPEEDRETURNJaws_NAME, jawsMovingScript.SpeedReturn);
                }
            }


            return retResult;
        }

        /// <summary>
        /// Applies a dictionary like the ones Save produces. Any exception is rethrown wrapped,
        /// with the original as its inner exception. Values set before the failure keep their new
        /// state, so the object can be left partly loaded.
        /// </summary>
        public virtual void Load(Dictionary<string, object> savedProps)
        {
            try
            {
                // scaleMirror is 1, so the multiplications below leave positions, scales and shift
                // values unchanged.
                var scaleMirror = 1;
                // устанавливаем координаты
                transform.position = new Vector3(
                    savedProps.LoadFloatProp(X_NAME)*scaleMirror,
                    savedProps.LoadFloatProp(Y_NAME)*scaleMirror,
                    0);

                // The saved scale is divided per axis by the parent's scale to give localScale;
                // e.g. a saved x of 2 under a parent x-scale of 0.5 gives a local x of 4.
                var parentScale = Utils.DetermineParentScale(gameObject);
                // для лёгкости портирования на 3D сразу все храним в 3D векторах
                var scale = new Vector3(
                    savedProps.LoadFloatProp(SCALE_X_NAME)*scaleMirror,
                    savedProps.LoadFloatProp(SCALE_Y_NAME)*scaleMirror,
                    0);
                transform.localScale = new Vector3(scale.x/parentScale.x, scale.y/parentScale.y, 0);

                // вытаскиваем параметры Шага
                var enemyComp = GetEnemySmallMovingScriptContainer();
                if (enemyComp)
                {
                    try
                    {
                        // If reading the flag throws for any reason, the component is switched off
                        // instead of the whole load failing.
                        enemyComp.IsOn = savedProps.LoadBoolProp(ISON_NAME);
                    }
                    catch {
                        enemyComp.IsOn = false;
                    }

                    // Details are read only when the component is on; when it is off, the
                    // component keeps its current values. Once the flag is true, a detail that
                    // fails to read aborts the whole load through the outer catch.
                    if (enemyComp.IsOn)
                    {
                        enemyComp.maxShiftX = savedProps.LoadFloatProp(MAXSHIFTX_NAME) * scaleMirror;
                        enemyComp.maxShiftY = savedProps.LoadFloatProp(MAXSHIFTY_NAME) * scaleMirror;
                        enemyComp.Speed = savedProps.LoadFloatProp(SPEED_NAME);
                        enemyComp.rightMove = savedProps.LoadBoolProp(RIGHTMOVE_NAME);
                        enemyComp.upMove = savedProps.LoadBoolProp(UPMOVE_NAME);
                    }
                }

                // вытаскиваем параметры Вращения
                var rotateController = GetRotateScriptContainer();
                // Rotation follows the same pattern: a flag that falls back to off, then required
                // details.
                if (rotateController)
                {
                    try
                    {
                        rotateController.IsOn = savedProps.LoadBoolProp(ISROTATEON_NAME);
                    }
                    catch
                    {
                        rotateController.IsOn = false;
                    }
                    if (rotateController.IsOn)
                    {
                        rotateController.Speed = savedProps.LoadFloatProp(ROTATESPEED_NAME);
                        rotateController.clockwise = savedProps.LoadBoolProp(ROTATEDIR_NAME);
                        rotateController.angleFrom = savedProps.LoadFloatProp(ROTATEANGLEFROM_NAME);
                        rotateController.angleTo = savedProps.LoadFloatProp(ROTATEANGLETO_NAME);
                        rotateController.pivotX = savedProps.LoadFloatProp(ROTATEPIVOTX_NAME);
                        rotateController.pivotY = savedProps.LoadFloatProp(ROTATEPIVOTY_NAME);
                    }
                }

                // вытаскиваем параметры Прыжка
                var jumpMovingScript = GetJumpScriptContainer();
                // Jump follows the same pattern, including SpeedReturn among its required details.
                if (jumpMovingScript)
                {
                    try
                    {
                        jumpMovingScript.IsOn = savedProps.LoadBoolProp(ISJumpON_NAME);
                    }
                    catch
                    {
                        jumpMovingScript.IsOn = false;
                    }

                    if (jumpMovingScript.IsOn)
                    {
                        jumpMovingScript.maxShiftX = savedProps.LoadFloatProp(MAXJumpSHIFTX_NAME) * scaleMirror;
                        jumpMovingScript.maxShiftY = savedProps.LoadFloatProp(MAXJumpSHIFTY_NAME) * scaleMirror;
                        jumpMovingScript.Speed = savedProps.LoadFloatProp(SPEEDJump_NAME);
                        jumpMovingScript.SpeedReturn = savedProps.LoadFloatProp(SPEEDRETURNJump_NAME);
                        jumpMovingScript.rightMove = savedProps.LoadBoolProp(RIGHTJump_NAME);
                        jumpMovingScript.upMove = savedProps.LoadBoolProp(UPJump_NAME);
                    }
                }

                // вытаскиваем параметры Укусов
                var jawsMovingScript = GetJawsScriptContainer();
                // Jaws follows the same pattern, with an offset angle and two speeds.
                if (jawsMovingScript)
                {
                    try
                    {
                        jawsMovingScript.IsOn = savedProps.LoadBoolProp(ISJawsON_NAME);
                    }
                    catch
                    {
                        jawsMovingScript.IsOn = false;
                    }

                    if (jawsMovingScript.IsOn)
                    {
                        jawsMovingScript.offsetAngle = savedProps.LoadFloatProp(JawsOFFSET_NAME) * scaleMirror;
                        jawsMovingScript.Speed = savedProps.LoadFloatProp(SPEEDJaws_NAME);
                        jawsMovingScript.SpeedReturn = savedProps.LoadFloatProp(SPEEDRETURNJaws_NAME);
                    }
                }

            }
            catch (Exception e)
            {
                // Wraps every failure from the block above, including errors in the component
                // sections, under one message.
                throw new Exception("Ошибка чтения координат объекта", e);
            }
        }

    }
}
