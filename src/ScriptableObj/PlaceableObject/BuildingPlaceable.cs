/*
 * Asset type that can be created from the editor's create menu. It adds no members to
 * ConstructPlaceable.
 */
using UnityEngine;

namespace RenviRia.IXVALIN.ScriptableObj.PlaceableObject
{
    [CreateAssetMenu(fileName = "BuildingPlaceable", menuName = "RealmCraft/BuildingPlaceable")]
    public class BuildingPlaceable : ConstructPlaceable
    {
    }
}
