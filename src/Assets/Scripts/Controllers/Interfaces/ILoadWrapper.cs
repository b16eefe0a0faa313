/*
 * Contract that takes a string-keyed dictionary of saved property values to load from.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.Interfaces
{
    public interface ILoadWrapper
    {
        void Load(Dictionary<string, object> savedProps);
    }
}
