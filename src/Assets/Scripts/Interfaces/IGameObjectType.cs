/*
 * Exposes a read-only GameObjectType of T, where T must be a value type implementing IConvertible,
 * as enums do.
 */
using System;

namespace Assets.Scripts.Interfaces
{
    public interface IGameObjectType<T> where T: struct, IConvertible
    {
        T GameObjectType { get; }
    }
}
