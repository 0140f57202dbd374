/*
 * Four facing directions, valued 0 to 3: Down, Left, Up, Right.
 */
namespace RenviRia.IXVALIN.Enums
{
    public enum PlaceableDIR
    {
        Down,
        Left,
        Up,
        Right
    }
}
