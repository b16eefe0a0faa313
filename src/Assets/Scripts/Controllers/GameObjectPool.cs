/*
 * Closes the generic game-object pool over GameObjectTypes and adds no members of its own.
 */
using UnityEngine;

using Assets.Scripts.Controllers.Share;
using Assets.Scripts.Share;
using Assets.Scripts.SelfEventSystem;

namespace Assets.Scripts.Controllers
{
    public class GameObjectPool : GenericGameObjectPool<GameObjectTypes>
    {

    }
}
