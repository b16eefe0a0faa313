using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Share
{
    /// <summary>
    /// Keeps instances of one prefab. Free instances are inactive; the pool grows by one when none
    /// is free. Changes made through ProcessChangeStateAction are undone when an instance comes
    /// back.
    /// </summary>
    public class PrefabPool
    {
        private readonly GameObject prefab;

        private readonly GameObjectInstantiator instantiator;

        private readonly List<GameObject> freeObjects = new List<GameObject>();

        private readonly List<GameObject> usedObjects = new List<GameObject>();

        /// <summary>
        /// The undo actions of each handed-out instance, in the order their changes were made.
        /// </summary>
        private readonly Dictionary<GameObject, List<Action>> undoActions = new Dictionary<GameObject, List<Action>>();

        public event Action<GameObject> OnGetObjectFromPoolEvent;

        public event Action<GameObject> OnPutObjectToPoolEvent;

        public event Action<GameObject> OnPutObjectToPoolNotExistsEvent;

        /// <summary>
        /// Instances are made through the instantiator, so their components are injected.
        /// </summary>
        public PrefabPool(GameObject prefab, int initialCount, GameObjectInstantiator instantiator)
        {
            this.prefab = prefab;
            this.instantiator = instantiator;
            for (var i = 0; i < initialCount; i++)
            {
                freeObjects.Add(CreateObject());
            }
        }

        private GameObject CreateObject()
        {
            GameObject gameObject = instantiator.Instantiate(prefab);
            gameObject.SetActive(false);
            return gameObject;
        }

        /// <summary>
        /// The instance is still inactive; the caller activates it.
        /// </summary>
        public GameObject GetObjectFromPool()
        {
            GameObject gameObject;
            if (freeObjects.Count > 0)
            {
                gameObject = freeObjects[0];
                freeObjects.RemoveAt(0);
            }
            else
            {
                gameObject = CreateObject();
            }
            usedObjects.Add(gameObject);

            if (OnGetObjectFromPoolEvent != null)
            {
                OnGetObjectFromPoolEvent(gameObject);
            }
            return gameObject;
        }

        /// <summary>
        /// An instance of this pool has its changes undone, newest first, and is deactivated and
        /// freed; one that is already free stays as it is. An object this pool did not make is
        /// only reported.
        /// </summary>
        public void ReturnObjectToPool(GameObject gameObject)
        {
            if (usedObjects.Remove(gameObject))
            {
                List<Action> actions;
                if (undoActions.TryGetValue(gameObject, out actions))
                {
                    undoActions.Remove(gameObject);
                    for (var i = actions.Count - 1; i >= 0; i--)
                    {
                        actions[i]();
                    }
                }
                gameObject.SetActive(false);
                freeObjects.Add(gameObject);

                if (OnPutObjectToPoolEvent != null)
                {
                    OnPutObjectToPoolEvent(gameObject);
                }
            }
            else if (!freeObjects.Contains(gameObject))
            {
                if (OnPutObjectToPoolNotExistsEvent != null)
                {
                    OnPutObjectToPoolNotExistsEvent(gameObject);
                }
            }
        }

        /// <summary>
        /// Runs the action now; the undo action runs when the instance comes back to the pool.
        /// </summary>
        public void ProcessChangeStateAction(GameObject gameObject, Action action, Action undoAction)
        {
            action();
            if (usedObjects.Contains(gameObject))
            {
                List<Action> actions;
                if (!undoActions.TryGetValue(gameObject, out actions))
                {
                    actions = new List<Action>();
                    undoActions.Add(gameObject, actions);
                }
                actions.Add(undoAction);
            }
        }

        public void ReturnAllObjectsToPool()
        {
            foreach (var gameObject in usedObjects.ToList())
            {
                ReturnObjectToPool(gameObject);
            }
        }
    }
}
