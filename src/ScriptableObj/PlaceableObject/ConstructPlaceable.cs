/*
 * MapPlaceable subclass that adds no members; BuildingPlaceable derives from it.
 */
namespace RenviRia.IXVALIN.ScriptableObj.PlaceableObject
{
    public class ConstructPlaceable : MapPlaceable
    {
    }
}
