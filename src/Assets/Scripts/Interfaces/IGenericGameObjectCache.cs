/*
 * Contract for a cache keyed by an IConvertible value type: Add registers a GameObject under a
 * key, and lookups return one GameObject, a sequence of them, or a result typed as an interface or
 * Component. Every lookup has a Checked twin with an identical signature. Interface lookups only
 * require a reference type, while component lookups require a Component subclass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Interfaces
{
    public interface IGenericGameObjectCache<TGameObjectType> where TGameObjectType : struct, IConvertible
    {
        void Add(TGameObjectType gameObjectType, GameObject gameObject);
        GameObject GetSingleGameObject(TGameObjectType gameObjectType);
        GameObject GetSingleGameObjectChecked(TGameObjectType gameObjectType);
        IEnumerable<GameObject> GetManyGameObjects(TGameObjectType gameObjectType);
        IEnumerable<GameObject> GetManyGameObjectsChecked(TGameObjectType gameObjectType);
        TInterface GetSingleInterface<TInterface>(TGameObjectType gameObjectType) where TInterface : class;
        TInterface GetSingleInterfaceChecked<TInterface>(TGameObjectType gameObjectType) where TInterface : class;
        TComponent GetSingleComponent<TComponent>(TGameObjectType gameObjectType) where TComponent : Component;
        TComponent GetSingleComponentChecked<TComponent>(TGameObjectType gameObjectType) where TComponent : Component;
    }
}
