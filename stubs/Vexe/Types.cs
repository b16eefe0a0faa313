// Stand-in for Vexe Framework's (VFW) behaviour base and inspector attributes, written from this game's calls.
using System;
using UnityEngine;

namespace Vexe.Runtime.Types
{
    /// <summary>VFW's MonoBehaviour base; the game uses only what MonoBehaviour has.</summary>
    public class BetterBehaviour : MonoBehaviour
    {
    }

    /// <summary>Inspector hint; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideAttribute : Attribute
    {
    }

    /// <summary>Inspector hint; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ShowAttribute : Attribute
    {
    }

    /// <summary>Serialization hint; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SerializeAttribute : Attribute
    {
    }
}
