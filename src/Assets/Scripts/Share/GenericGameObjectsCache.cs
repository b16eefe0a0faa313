/*
 * Registers scene objects under a type key and looks them up later. A lookup can return the one
 * object for a key, every live object for a key, or a component or interface on the single object.
 * Entries are stored as WeakReference<GameObject>, and lookups read their Target. Each key starts
 * with a single-item sequence, which becomes a List on the key's second Add. The plain getters
 * return null when nothing is found, and the Checked variants throw instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Utils;
using ModestTree;
using UnityEngine;

namespace Assets.Scripts.Share
{
    public class GenericGameObjectsCache<TGameObjectType> : IGenericGameObjectCache<TGameObjectType>
        where TGameObjectType : struct, IConvertible
    {
        /// <summary>
        /// The value is a single-item sequence for a key added once and a List after the second
        /// add. Add relies on this difference to tell the two cases apart.
        /// </summary>
        readonly Dictionary<TGameObjectType, IEnumerable<WeakReference<GameObject>>> gameObjectByTypeDictionary =
            new Dictionary<TGameObjectType, IEnumerable<WeakReference<GameObject>>>();

        public void Add(TGameObjectType gameObjectType, GameObject gameObject)
        {
            IEnumerable<WeakReference<GameObject>> gameObjects;
            if (!gameObjectByTypeDictionary.TryGetValue(gameObjectType, out gameObjects))
            {
                gameObjectByTypeDictionary.Add(gameObjectType,
                    new WeakReference<GameObject>(gameObject).Yield());
            }
            else
            {
                // The second Add for a key finds the Yield sequence, which is not a List, so the
                // cast fails and the sequence is replaced by a List holding both entries. Later
                // Adds append to that List directly.
                var objects = gameObjects as List<WeakReference<GameObject>>;
                if (objects != null)
                {
                    objects.Add(new WeakReference<GameObject>(gameObject));
                }
                else
                {
                    gameObjectByTypeDictionary[gameObjectType] = new List<WeakReference<GameObject>>
                    {
                        gameObjects.First(),
                        new WeakReference<GameObject>(gameObject)
                    };
                }
            }
        }

        public GameObject GetSingleGameObject(TGameObjectType gameObjectType)
        {
            GameObject result = null;
            IEnumerable<WeakReference<GameObject>> gameObjects;
            if (gameObjectByTypeDictionary.TryGetValue(gameObjectType, out gameObjects))
            {
                // Single throws if the key holds two or more entries, so this getter only suits
                // types registered once. A null Target returns null, just as a missing key does.
                result = gameObjects.Single().Target;
            }
            return result;
        }

        public IEnumerable<GameObject> GetManyGameObjects(TGameObjectType gameObjectType)
        {
            IEnumerable<GameObject> result = null;
            IEnumerable<WeakReference<GameObject>> gameObjects;
            if (gameObjectByTypeDictionary.TryGetValue(gameObjectType, out gameObjects))
            {
                // The query is lazy, so the null filter runs each time the result is enumerated,
                // not at this call.
                result = gameObjects.Where(w => w.Target != null)
                    .Select(w => w.Target);
            }
            return result;
        }

        public GameObject GetSingleGameObjectChecked(TGameObjectType gameObjectType)
        {
            GameObject result = GetSingleGameObject(gameObjectType);
            if (result == null)
            {
                // The message includes the key that was not found.
                throw new Exception("Не найден игровой объект с типом:" + gameObjectType);
            }
            return result;
        }

        public IEnumerable<GameObject> GetManyGameObjectsChecked(TGameObjectType gameObjectType)
        {
            // Throws only for an unknown key. A known key whose objects all have null targets
            // returns an empty sequence instead.
            IEnumerable<GameObject> result = GetManyGameObjects(gameObjectType);
            if (result == null)
            {
                throw new Exception("Не найден игровой объект с типом:" + gameObjectType);
            }
            return result;
        }

        public TInterface GetSingleInterface<TInterface>(TGameObjectType gameObjectType) where TInterface : class
        {
            GameObject gameObject = GetSingleGameObject(gameObjectType);
            return gameObject != null ? gameObject.GetInterface<TInterface>() : null;
        }

        public TInterface GetSingleInterfaceChecked<TInterface>(TGameObjectType gameObjectType)
            where TInterface : class
        {
            GameObject gameObject = GetSingleGameObjectChecked(gameObjectType);
            // The missing-object case throws above, and the missing-interface case is left to
            // GetInterfaceChecked.
            return gameObject.GetInterfaceChecked<TInterface>();
        }

        public TComponent GetSingleComponent<TComponent>(TGameObjectType gameObjectType) where TComponent : Component
        {
            GameObject gameObject = GetSingleGameObject(gameObjectType);
            // A missing object gives null without calling GetComponent.
            return gameObject != null ? gameObject.GetComponent<TComponent>() : null;
        }

        public TComponent GetSingleComponentChecked<TComponent>(TGameObjectType gameObjectType)
            where TComponent : Component
        {
            GameObject gameObject = GetSingleGameObjectChecked(gameObjectType);
            return gameObject.GetComponentChecked<TComponent>();
        }
    }
}
