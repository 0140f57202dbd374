/*
 * Serializable dictionary keyed by CurrentPlaceableBuildState, holding one Material per key.
 */
using RenviRia.IXVALIN.Enums;
using System;
using UnityEngine;

namespace RenviRia.IXVALIN.Dictionary
{
    [Serializable]
    public class CurrentPlaceableBuildStateDictionary : SerializableDictionary<CurrentPlaceableBuildState, Material>
    {
    }
}
