/*
 * Whether map creation is turned off or on.
 */
namespace RenviRia.IXVALIN.Enums
{
    public enum MapCreationState
    {
        Disabled,
        Enabled
    }
}
