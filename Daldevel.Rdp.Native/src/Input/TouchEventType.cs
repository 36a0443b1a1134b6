namespace Daldevel.Rdp.Native.Input;

/// <summary>
/// Flags of a touch contact for HandleTouch: one of Down, Up or Motion, with HasPressure when the
/// pressure is given.
/// </summary>
[Flags]
public enum TouchEventType : uint
{
    Down = 0x01,
    Up = 0x02,
    Motion = 0x04,
    HasPressure = 0x10,
}
