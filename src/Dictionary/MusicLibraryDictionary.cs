/*
 * Serializable dictionary keyed by MusicType, holding one CustomSound per key.
 */
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.ScriptableObj.Sound;
using System;

namespace RenviRia.IXVALIN.Dictionary
{
    [Serializable]
    public class MusicLibraryDictionary : SerializableDictionary<MusicType, CustomSound>
    {
    }
}
