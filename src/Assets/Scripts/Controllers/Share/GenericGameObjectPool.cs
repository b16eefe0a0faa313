/*
 * Keeps one PrefabPool per configured prefab, keyed by an enum value, and routes each request to
 * the pool whose element has the matching type. Initialize creates the pools through the injected
 * factory and then sets prefabsCreates. Until then, GetObjectFromPool throws and the other pool
 * operations return false or do nothing; only GetPrefab works. Get and put notifications from each
 * pool are republished on the inherited event aggregator. Lookups take the first element with a
 * matching type, so a later element with a duplicate type is never reached by them.
 */
using System;
using System.Linq;
using Assets.Scripts.Events;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Share;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Scripts.Controllers.Share
{
    public class GenericGameObjectPool<TGameObjectTypeEnum>: BetterEventBehaviour, IGameObjectPool<TGameObjectTypeEnum> where TGameObjectTypeEnum:struct, IConvertible
    {
        /// <summary>
        /// Injected factory that Initialize needs to build each PrefabPool.
        /// </summary>
        [Hide, Inject]
        private readonly DiFactory diFactory;
        
        [Show]
        public PoolElement[] PrefabPools;

        /// <summary>
        /// Set only after every element has its pool; PrefabPools being null leaves it false.
        /// </summary>
        private bool prefabsCreates;

        [FirstInject]
        private void Initialize()
        {
            if (PrefabPools != null)
            {
                var count = PrefabPools.Count();
                for (var i = 0; i < count; i++)
                {
                    var poolElement = PrefabPools[i];
                    // Each element gets its own pool, built from the element's prefab and
                    // InitialCount.
                    poolElement.PrefabPool = diFactory.Create<PrefabPool>(poolElement.Prefab, poolElement.InitialCount);
                    poolElement.PrefabPool.OnGetObjectFromPoolEvent += gObject =>
                    {
                        aggregator.Publish<GetObjectFromPoolEvent, GameObject>(GetObjectFromPoolEvent.Tag, gObject);
                    }
                        ;
                    poolElement.PrefabPool.OnPutObjectToPoolEvent += gObject =>
                    {
                        aggregator.Publish<ReturnObjectToPoolEvent, GameObject>(ReturnObjectToPoolEvent.Tag, gObject);
                    }
                        ;
                    // Objects this pool reports through this event are destroyed rather than kept.
                    poolElement.PrefabPool.OnPutObjectToPoolNotExistsEvent += gObject => {
                            Destroy(gObject);
                       };
                }
                prefabsCreates = true;
                
            }

        }

        
        /// <summary>
        /// Does not check prefabsCreates, so it works from the configured data alone; an unknown
        /// type throws ArgumentException carrying the type name.
        /// </summary>
        public GameObject GetPrefab(TGameObjectTypeEnum gameObjectType)
        {
            if (PrefabPools != null)
            {
                var poolElement = PrefabPools.FirstOrDefault(p => p.GameObjectType.Equals(gameObjectType));
                if (poolElement != null)
                {
                    return poolElement.Prefab;
                }
            }

            throw new ArgumentException(gameObjectType.ToString());
        }

        public GameObject GetObjectFromPool(TGameObjectTypeEnum gameObjectType)
        {
            if (PrefabPools != null && prefabsCreates)
            {
                var poolElement = PrefabPools.FirstOrDefault(p => p.GameObjectType.Equals(gameObjectType));
                if (poolElement != null)
                {
                    return poolElement.PrefabPool.GetObjectFromPool();
                }
            }
            
            throw new ArgumentException(gameObjectType.ToString());

        }

        /// <summary>
        /// Returns false without throwing for a null object, before initialisation, or when no
        /// element matches; the type comes from the object's IGameObjectType.
        /// </summary>
        public bool ReturnObjectToPool(GameObject gameObject)
        {
            if (gameObject != null && PrefabPools != null && prefabsCreates)
            {
                var gameObjectType = gameObject.GetInterfaceChecked<IGameObjectType<TGameObjectTypeEnum>>().GameObjectType;
                var poolElement = PrefabPools.FirstOrDefault(p => p.GameObjectType.Equals(gameObjectType));
                if (poolElement != null)
                {
                    poolElement.PrefabPool.ReturnObjectToPool(gameObject);
                    return true;
                }
            }
            
            return false;
        }
        /// <summary>
        /// Hands both actions to the matching pool; it is ignored in the same cases where
        /// ReturnObjectToPool returns false.
        /// </summary>
        public void ProcessChangeStateAction(GameObject gameObject, Action action, Action undoAction)
        {
            if (gameObject != null && PrefabPools != null && prefabsCreates)
            {
                var gameObjectType = gameObject.GetInterfaceChecked<IGameObjectType<TGameObjectTypeEnum>>().GameObjectType;
                var poolElement = PrefabPools.FirstOrDefault(p => p.GameObjectType.Equals(gameObjectType));
                if (poolElement != null)
                {
                    poolElement.PrefabPool.ProcessChangeStateAction(gameObject, action, undoAction);
                }
            }
        }
        
        public void ReturnAllObjectToPool()
        {
            if (PrefabPools != null && prefabsCreates)
            {
                var count = PrefabPools.Count();
                for (var i = 0; i < count; i++)
                {
                    var prefabPool = PrefabPools[i].PrefabPool;
                    // Elements without a created pool are skipped.
                    if (prefabPool != null)
                    {
                        prefabPool.ReturnAllObjectsToPool();
                    }
                }
            }
        }

        /// <summary>
        /// Configured entry that maps one enum value to a prefab and an initial count, plus the
        /// pool built for it by Initialize.
        /// </summary>
        public class PoolElement
        {
            public TGameObjectTypeEnum GameObjectType;
            public GameObject Prefab;
            public int InitialCount;

            [Hide]
            public PrefabPool PrefabPool;
        }
    }
}
