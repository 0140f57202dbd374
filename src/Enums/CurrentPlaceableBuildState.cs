/*
 * The three build states, each paired with its own material.
 */
namespace RenviRia.IXVALIN.Enums
{
    public enum CurrentPlaceableBuildState
    {
        NormalBuilding,
        SelectedBuilding,
        GhostBuilding
    }
}
