/*
 * Pooling contract keyed by a type parameter, named GameObjectTypes but limited only to value
 * types implementing IConvertible. It gets a prefab or pooled instance per key, returns one object
 * (reporting a bool) or all objects, and runs a state-change action together with its undo action.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Interfaces
{
    public interface IGameObjectPool<GameObjectTypes> where GameObjectTypes : struct, IConvertible
    {
        GameObject GetPrefab(GameObjectTypes gameObjectType);
        GameObject GetObjectFromPool(GameObjectTypes gameObjectType);
        void ProcessChangeStateAction(GameObject gameObject, Action action, Action undoAction);
        bool ReturnObjectToPool(GameObject gameObject);
        void ReturnAllObjectToPool();
    }
}
