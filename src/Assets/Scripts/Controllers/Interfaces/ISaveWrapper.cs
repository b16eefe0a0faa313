/*
 * Contract returning a string-keyed property dictionary, the same shape ILoadWrapper.Load accepts.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.Interfaces
{
    public interface ISaveWrapper
    {
        Dictionary<string, object> Save();
    }
}
