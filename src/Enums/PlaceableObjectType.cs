/*
 * Kinds of placeable; Building, the only one, also names the tab.
 */
namespace RenviRia.IXVALIN.Enums
{
    public enum PlaceableObjectType
    {
        Building
    }
}
