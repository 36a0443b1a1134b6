using System.Text;
using static Daldevel.Rdp.Native.NativeRdp;
using static Daldevel.Rdp.Native.NativeRdp.Ffi;

namespace Daldevel.Rdp.Native;

/// <summary>
/// The clipboard of a session: one piece of data under one format. Text asked for in another text
/// format (CF_TEXT, CF_UNICODETEXT or a registered name such as text/plain) is converted.
/// </summary>
public class ClipboardStore
{
    /// <summary>
    /// Registered format names get ids from here on, as on Windows.
    /// </summary>
    private const uint FirstRegisteredFormat = 0xC000;

    private readonly object sync = new object();
    private readonly Dictionary<string, uint> formats = new Dictionary<string, uint>();
    private uint formatId;
    private byte[]? data;

    public uint GetFormatId(string name)
    {
        lock (sync)
        {
            if (!formats.TryGetValue(name, out var id))
            {
                id = FirstRegisteredFormat + (uint)formats.Count;
                formats[name] = id;
            }

            return id;
        }
    }

    public void SetData(uint formatId, byte[] data)
    {
        lock (sync)
        {
            this.formatId = formatId;
            this.data = (byte[])data.Clone();
        }
    }

    public byte[]? GetData(uint formatId)
    {
        lock (sync)
        {
            if (data is null)
            {
                return null;
            }

            if (formatId == this.formatId)
            {
                return (byte[])data.Clone();
            }

            var text = Decode(this.formatId, data);
            return text is null ? null : Encode(formatId, text);
        }
    }

    public void Empty()
    {
        lock (sync)
        {
            data = null;
        }
    }

    private string? Decode(uint formatId, byte[] bytes)
    {
        if (formatId == CF_UNICODETEXT)
        {
            return Encoding.Unicode.GetString(bytes).TrimFromZero();
        }

        return IsUtf8Text(formatId) ? Encoding.UTF8.GetString(bytes).TrimFromZero() : null;
    }

    private byte[]? Encode(uint formatId, string text)
    {
        if (formatId == CF_UNICODETEXT)
        {
            return Encoding.Unicode.GetBytes(text + '\0');
        }

        return IsUtf8Text(formatId) ? Encoding.UTF8.GetBytes(text + '\0') : null;
    }

    private bool IsUtf8Text(uint formatId)
    {
        return formatId == CF_TEXT || (formats.TryGetValue(MIME_TEXT_PLAIN, out var textPlain) && formatId == textPlain);
    }
}
