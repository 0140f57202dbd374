namespace RenviRia.IXVALIN.Enums
{
    public enum RaycastTargets
    {
        GridTile,
        PlaceableObjectBase
    }
}
