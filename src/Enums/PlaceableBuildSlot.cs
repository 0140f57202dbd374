/*
 * Where a piece sits: base, edge, middle, or none.
 */
namespace RenviRia.IXVALIN.Enums
{
    public enum PlaceableBuildSlot
    {
        BASE,
        EDGE,
        MIDDLE,
        NONE
    }
}
