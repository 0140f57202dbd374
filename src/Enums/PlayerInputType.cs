/*
 * Twelve input roles: three mouse buttons, two rotate keys, Ctrl, two layer keys and four camera
 * keys.
 */
namespace RenviRia.IXVALIN.Enums
{
    public enum PlayerInputType
    {
        LeftMouseKey,
        RightMouseKey,
        MiddleMouseKey,
        RotateNegativeKey,
        RotatePositiveKey,
        CtrlKey,
        LayerUpKey,
        LayerDownKey,
        CameraUpKey,
        CameraRightKey,
        CameraDownKey,
        CameraLeftKey
    }
}
