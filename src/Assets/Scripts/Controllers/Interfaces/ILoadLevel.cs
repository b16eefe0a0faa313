/*
 * Contract for loading a GameLevel, given a caller-supplied factory that returns a GameObject for
 * each GameObjectTypes value.
 */
using System;
using Assets.Scripts.Level;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers.Interfaces
{
    public interface ILoadLevel
    {
        void LoadLevel(GameLevel level, Func<GameObjectTypes, GameObject> createObjectFunc);
    }
}
