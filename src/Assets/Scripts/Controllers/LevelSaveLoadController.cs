/*
 * Rebuilds a level in the scene from a GameLevel. It first clears the current contents: in editor
 * mode it destroys the children, otherwise it returns pooled objects to the pool. Unless the scene
 * is in level-testing mode, it then resets and copies the charge counts and stores the win
 * quantity. Each element is created through the caller's factory, parented here, restored by its
 * own ILoadWrapper from the element's dictionary, and then activated. Any failure is wrapped in
 * nested exceptions, so callers see the whole chain of errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Interfaces;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Level;
using Assets.Scripts.Level.Extensions;
using Assets.Scripts.Managers;
using Assets.Scripts.Share;
using UnityEngine;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Scripts.Controllers
{
    public class LevelSaveLoadController : BetterBehaviour, ILoadLevel
    {
        private const int ChargeCountsNumber = 5;

        /// <summary>
        /// These five charge types are the only ones a level may list. Any other type in the
        /// level's ChargeCounts aborts loading. Every load overwrites the counts.
        /// </summary>
        public ChargeCount[] ChargeCounts = new[]
        {
            new ChargeCount {ChargeType = GameObjectTypes.ElectronCharge, Count = 0}, 
            new ChargeCount {ChargeType = GameObjectTypes.PositronCharge, Count = 0}, 
            new ChargeCount {ChargeType = GameObjectTypes.BombCharge, Count = 0},
            new ChargeCount {ChargeType = GameObjectTypes.CollapsarCharge, Count = 0}, 
            new ChargeCount {ChargeType = GameObjectTypes.HammerCharge, Count = 0},              
        };

        private IGameObjectPool<GameObjectTypes> _gameObjectPool;

        [Inject] private readonly ScenesChangeManager scenesChangeManager;

        /// <summary>
        /// Set from the level's WinQty during a load. If loading is skipped in testing mode, the
        /// previous value is kept.
        /// </summary>
        public string Win { get; private set; }

        public bool IsDemo { get; private set; }

        public List<DemoCommand> DemoCommands { get; private set; }

        private IGameObjectPool<GameObjectTypes> gameObjectPool
        {
            // The pool is looked up on this game object the first time it is used, then cached. A
            // null result is not cached, so the lookup repeats on every access.
            get { return _gameObjectPool ?? (_gameObjectPool = Utils.GetInterfaceChecked<IGameObjectPool<GameObjectTypes>>(gameObject)); }
        }

        private void LoadLevelInternal(GameLevel gameLevel, Func<GameObjectTypes, GameObject> createObjectFunc, bool isEditorLoadLevelMode = false)
        {
            // Editor mode destroys the existing children outright. Otherwise the pooled objects go
            // back to the pool to be reused.
            if (isEditorLoadLevelMode)
            {
                gameObject.DestroyChildren();
            }
            else
            {
                gameObjectPool.ReturnAllObjectToPool();
            }

            // Outside editor mode, testing-level mode leaves the scene cleared and loads nothing
            // else.
            if (isEditorLoadLevelMode || !scenesChangeManager.SceneSharingInfo.IsTestingLevelMode())
            {
                try
                {
                    // The counts are zeroed first, so any charge type the level does not mention
                    // ends at 0 rather than keeping the previous level's value.
                    ChargeCounts.Foreach(x => x.Count = 0);

                    foreach (ChargeCount chargeCount in gameLevel.ChargeCounts)
                    {
                        ChargeCount c = ChargeCounts.FirstOrDefault(x => x.ChargeType == chargeCount.ChargeType);
                        if (c != null)
                        {
                            c.Count = chargeCount.Count;
                        }
                        else
                        {
                            throw new Exception(string.Format("Charge type {0} not found", chargeCount.ChargeType.ToString()));
                        }
                    }

                    Win = gameLevel.WinQty;

                    var elements = gameLevel.Elements;
                    foreach (var element in elements)
                    {
                        // Each element dictionary must hold its type name under "type". Parsing
                        // ignores case, so "electroncharge" maps to ElectronCharge.
                        string objectType = (string)element["type"];
                        // Any failure while creating, parenting or restoring an element is wrapped
                        // with that element's type string. The outer catch then wraps it again as
                        // a level read error.
                        try
                        {
                            GameObject elementGameObject = createObjectFunc((GameObjectTypes)Enum.Parse(typeof(GameObjectTypes), objectType, true));
                            elementGameObject.transform.parent = gameObject.transform;
                            var loadWrapper = Utils.GetInterface<ILoadWrapper>(elementGameObject);
                            if (loadWrapper == null)
                            {
                                throw new Exception("Элемент с именем {0} не реализовывает интерфейс ILoadWrapper");
                            }

                            loadWrapper.Load(element);
                            // The object is activated only after its properties have been restored
                            // from the saved data.
                            elementGameObject.SetActive(true);
                        }
                        catch (Exception e)
                        {
                            throw new Exception(string.Format("Не известный тип {0}", objectType), e);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Ошибка чтения уровня.", e);
                }
            }
        }

        /// <summary>
        /// The public entry point always loads in non-editor mode. It does nothing when no pool
        /// component can be found on this object.
        /// </summary>
        public void LoadLevel(GameLevel level, Func<GameObjectTypes, GameObject> createObjectFunc)
        {
            if (gameObjectPool != null)
            {
                LoadLevelInternal(level, createObjectFunc);
            }
        }
    }
}
