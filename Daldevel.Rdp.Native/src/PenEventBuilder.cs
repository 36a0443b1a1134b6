using CoreGraphics;

namespace Daldevel.Rdp.Native;

/// <summary>
/// Builds one pen event for NativeRdp.HandlePen: the device, the event and its location in
/// session pixels, and the optional pressure, rotation and tilt, each of which sets its flag.
/// </summary>
public class PenEventBuilder
{
    public PenEventBuilder(PenEventType flags, int deviceId, CGPoint location)
    {
        Flags = flags;
        DeviceId = deviceId;
        X = (int)Math.Round(location.X);
        Y = (int)Math.Round(location.Y);
    }

    public PenEventType Flags { get; private set; }

    public int DeviceId { get; }

    public int X { get; }

    public int Y { get; }

    public double? Pressure { get; private set; }

    public uint? Rotation { get; private set; }

    public int? TiltX { get; private set; }

    public int? TiltY { get; private set; }

    public PenEventBuilder WithPressure(double pressure)
    {
        Pressure = pressure;
        Flags |= PenEventType.HasPressure;
        return this;
    }

    public PenEventBuilder WithRotation(uint rotation)
    {
        Rotation = rotation;
        Flags |= PenEventType.HasRotation;
        return this;
    }

    public PenEventBuilder WithTiltX(int tiltX)
    {
        TiltX = tiltX;
        Flags |= PenEventType.HasTiltX;
        return this;
    }

    public PenEventBuilder WithTiltY(int tiltY)
    {
        TiltY = tiltY;
        Flags |= PenEventType.HasTiltY;
        return this;
    }
}
