/*
 * Build sounds a placeable picks, each mapped to a clip.
 */
namespace RenviRia.IXVALIN.Enums
{
    public enum MusicType
    {
        BuildLevelUp,
        BuildLevelDown
    }
}
