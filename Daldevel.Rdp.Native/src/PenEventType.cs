namespace Daldevel.Rdp.Native;

/// <summary>
/// Flags of a pen event: what happened (Press, Release, Motion, Register) and which values it carries.
/// </summary>
[Flags]
public enum PenEventType : uint
{
    Press = 0x01,
    Release = 0x02,
    Motion = 0x04,
    Register = 0x08,
    EraserPressed = 0x10,
    BarrelPressed = 0x20,
    HasPressure = 0x40,
    HasRotation = 0x80,
    HasTiltX = 0x100,
    HasTiltY = 0x200,
    IsInverted = 0x400,
}
