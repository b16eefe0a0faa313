/*
 * In its [FirstInject] step, reads the owning object's type from its IGameObjectType component and
 * registers the object in the injected generic cache under that type. The type is also kept in
 * GameObjectTypeEnum for subclasses.
 */
using System;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Share;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Controllers.Share
{
    // чтобы поместить объект в кэш классов
    public class GenericGameObjectTypeController<TGameObjectTypeEnum> : MonoBehaviour where TGameObjectTypeEnum: struct, IConvertible
    {
        protected TGameObjectTypeEnum GameObjectTypeEnum;
        [Inject]
        protected IGenericGameObjectCache<TGameObjectTypeEnum> gameObjectsCache;

        [FirstInject]
        private void AddGameObjectToCache()
        {
			var gameObjectType = gameObject.GetInterfaceChecked<IGameObjectType<TGameObjectTypeEnum>>();
            GameObjectTypeEnum = gameObjectType.GameObjectType;
            gameObjectsCache.Add(GameObjectTypeEnum, gameObject);
        }


    }
}
