/*
 * Ten build layers, Layer1 to Layer10, in ascending enum order.
 */
namespace RenviRia.IXVALIN.Enums
{
    public enum PlaceableBuildLayer
    {
        Layer1,
        Layer2,
        Layer3,
        Layer4,
        Layer5,
        Layer6,
        Layer7,
        Layer8,
        Layer9,
        Layer10
    }
}
