/*
 * Kinds of camera; ORBIT_CAMERA is the only one.
 */
namespace RenviRia.IXVALIN.Enums
{
    public enum CameraType
    {
        ORBIT_CAMERA
    }
}
