/*
 * Turns callbacks from the native session into managed events. Each _On method takes a native
 * context pointer it does not use, converts any C strings or buffers into managed values, and
 * raises the matching event; where it returns a value, it falls back to a fixed result when no
 * handler is attached. Both login paths share InvokeAuthenticationCallback, which writes the
 * possibly edited credentials back into the native buffers. The clipboard channel lives in
 * clipboardChannel: _OnChannelConnected creates it for cliprdr, _OnChannelDisconnected detaches
 * its handlers and disposes it, and UnregisterCallbacks disposes it as well.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Runtime.CompilerServices;

namespace Daldevel.Rdp.Native;

public partial class NativeRdp
{
    /// <summary>
    /// Returns true without using the session argument, so registration never reports failure.
    /// </summary>
    private static bool RegisterSession(NativeRdp nativeRdp)
    {
        return true;
    }

    /// <summary>
    /// Like RegisterSession, returns true and leaves the session untouched.
    /// </summary>
    private static bool UnregisterSession(NativeRdp nativeRdp)
    {
        return true;
    }

    /// <summary>
    /// Hands null to every callback setter for Handle, including all four cursor slots, so no
    /// delegate of this instance stays passed through these setters.
    /// </summary>
    private void UnregisterCallbacks()
    {
        SetOnAuthenticate(Handle, null);
        SetOnChannelConnected(Handle, null);
        SetOnChannelDisconnected(Handle, null);
        SetOnChannelReceivedData(Handle, null);
        SetOnCursorNotifications(Handle, null, null, null, null);
        SetOnDesktopSizeChanged(Handle, null);
        SetOnError(Handle, null);
        SetOnGatewayAuthenticate(Handle, null);
        SetOnLogonErrorInfo(Handle, null);
        SetOnRegionUpdated(Handle, null);
        SetOnVerifyCertificate(Handle, null);
        SetOnVerifyX509Certificate(Handle, null);
        // The clipboard channel registered its own callback on the instance; a session freed
        // without a disconnect releases it here.
        clipboardChannel?.Dispose();
    }
    
    /// <summary>
    /// Decodes the three native buffers, then lets the handler edit them by ref and pick a
    /// CredentialParsingBehaviour. Username and domain then go through Credentials.Parse, while the
    /// password skips Parse and is written back as the handler left it. Without a handler the
    /// result is true, and the decoded values, after Parse with None, are still written back.
    /// </summary>
    private bool InvokeAuthenticationCallback(
        IntPtr pszUsername,
        int cchUsername,
        IntPtr pszPassword,
        int cchPassword,
        IntPtr pszDomain,
        int cchDomain,
        AuthReason reason,
        AuthenticateEventHandler eventHandler)
    {
        var username = pszUsername.FromCString();
        var password = pszPassword.FromCString();
        var domain = pszDomain.FromCString();

        var parsing = CredentialParsingBehaviour.None;

        var result = eventHandler?.Invoke(ref username, ref password, ref domain, ref parsing, reason) ?? true;

        var credentials = Credentials.Parse(username, domain, parsing);

        using (var nativeUsername = (CString)(credentials.Username))
        using (var nativePassword = (CString)password)
        using (var nativeDomain = (CString)(credentials.Domain)) {
            // Length + 1 counts the terminating zero, so a five-character name asks for 6;
            // cchUsername passes the buffer's capacity alongside it.
            nativeUsername.Handle.CopyTo(pszUsername, cchUsername, nativeUsername.Length + 1);
            nativePassword.Handle.CopyTo(pszPassword, cchPassword, nativePassword.Length + 1);
            nativeDomain.Handle.CopyTo(pszDomain, cchDomain, nativeDomain.Length + 1);
        }

        return result;
    }
    
    /// <summary>
    /// Sends the session login prompt down the shared credential path with OnAuthenticate.
    /// _OnGatewayAuth below does the same with OnGatewayAuthenticate.
    /// </summary>
    private bool _OnAuth(IntPtr context, IntPtr pszUsername, int cchUsername, IntPtr pszPassword, int cchPassword, IntPtr pszDomain,
        int cchDomain, int reason)
    {
        return InvokeAuthenticationCallback(pszUsername, cchUsername, pszPassword, cchPassword, pszDomain, cchDomain, (AuthReason)reason, OnAuthenticate);
    }

    private bool _OnGatewayAuth(IntPtr context, IntPtr pszUsername, int cchUsername, IntPtr pszPassword,
        int cchPassword, IntPtr pszDomain, int cchDomain, int reason)
    {
        return InvokeAuthenticationCallback(pszUsername, cchUsername, pszPassword, cchPassword, pszDomain, cchDomain, (AuthReason)reason, OnGatewayAuthenticate);
    }
    
    /// <summary>
    /// Acts only when the current channel is the native-backed CliprdrImpl. It fetches the
    /// CF_UNICODETEXT bytes, decodes them as UTF-16 and passes them through TrimFromZero before
    /// raising OnClipboardChanged. Null data raises nothing.
    /// </summary>
    private void OnServerClipboardData()
    {
        if (clipboardChannel is CliprdrImpl clipboard)
        {
            var clipboardData = clipboard.Clipboard.GetData(Ffi.CF_UNICODETEXT);
            if (clipboardData is not null)
            {
                var text = Encoding.Unicode.GetString(clipboardData).TrimFromZero();
                OnClipboardChanged?.Invoke(text);
            }
        }
    }

    private void OnClipboardOperationFailedEventHandler(object sender, ClipboardFailureEventArgs e)
    {
        OnClipboardOperationFailed?.Invoke(sender, e);
    }

    private bool OnBeforeClientCopyEventHandler()
    {
        //See if a managed event handler has been called (overwrites native event)
        return OnBeforeClientCopy?.Invoke() ?? true;
    }

    /// <summary>
    /// As on the client side, a missing handler yields true.
    /// </summary>
    private bool OnBeforeServerCopyEventHandler()
    {
        return OnBeforeServerCopy?.Invoke() ?? true;
    }
    
    /// <summary>
    /// Assigns a new PasteboardCliprdr through the ref parameter, so after this call the caller's
    /// variable is never null.
    /// </summary>
    private void CreateClipboardChannel(ref Cliprdr channel, CliprdrSettings settings, nint iface)
    {
        channel = new PasteboardCliprdr(iface, settings);
    }
    
    /// <summary>
    /// Raises OnChannelConnected for every channel name. Only for cliprdr, compared ignoring case,
    /// does it build a clipboard channel and return true; any other name returns false.
    /// </summary>
    private bool _OnChannelConnected(IntPtr context, IntPtr channelName, IntPtr iface)
    {
        var result = false;
        var name = channelName.FromCString();
        WLog_DBG(Tag, $"OnChannelConnected ({name})");
        OnChannelConnected?.Invoke(name);

        if (name.Equals("cliprdr", StringComparison.CurrentCultureIgnoreCase))
        {
            Cliprdr? cliprdr = null;
            if (ClipboardSettings.EnableManagedClipboard)
            {
                CreateClipboardChannel(ref cliprdr, ClipboardSettings, iface);

                // Make sure we are using managed channel
                if (cliprdr is not null)
                {
                    // These three handlers are attached only to the managed channel.
                    // _OnChannelDisconnected removes the same three when the channel is not a
                    // CliprdrImpl.
                    cliprdr.OnBeforeClientCopy += OnBeforeClientCopyEventHandler;
                    cliprdr.OnBeforeServerCopy += OnBeforeServerCopyEventHandler;
                    cliprdr.OnClipboardOperationFailed += OnClipboardOperationFailedEventHandler;
                }
            }

            // This is null only when EnableManagedClipboard is false, since CreateClipboardChannel
            // always assigns a new object. The native-backed CliprdrImpl then reports incoming
            // server data through OnServerClipboardData.
            if (cliprdr is null)
            {
                //neither managed or .net managed available, use cliprdr.c
                var cliprdrNative = new CliprdrImpl(iface, ClipboardSettings);
                cliprdrNative.OnServerClipboardData += OnServerClipboardData;
                cliprdr = cliprdrNative;
            }
            
            clipboardChannel = cliprdr;
            result = true;
        }
        
        return result;
    }

    /// <summary>
    /// Mirrors _OnChannelConnected: for cliprdr it removes whichever handlers the channel's type
    /// received, returns true only if a channel existed, and disposes it. Other names return false,
    /// and no disconnect event is raised for any name.
    /// </summary>
    private bool _OnChannelDisconnected(IntPtr context, IntPtr channelName, IntPtr iface)
    {
        var result = false;
        var name = channelName.FromCString();
        WLog_DBG(Tag, $"OnChannelDisconnected ({name})");

        if (name.Equals("cliprdr", StringComparison.CurrentCultureIgnoreCase))
        {
            if (clipboardChannel is CliprdrImpl cliprdr)
            {
                cliprdr.OnServerClipboardData -= OnServerClipboardData;
            }
            else if (clipboardChannel is not null)
            {
                clipboardChannel.OnBeforeClientCopy -= OnBeforeClientCopyEventHandler;
                clipboardChannel.OnBeforeServerCopy -= OnBeforeServerCopyEventHandler;
                clipboardChannel.OnClipboardOperationFailed -= OnClipboardOperationFailedEventHandler;
            }

            result = (clipboardChannel is not null);    
            clipboardChannel?.Dispose();
        }
        return result;
    }
    
    private void _OnChannelReceivedData(IntPtr context, IntPtr channelName, IntPtr buffer, uint size)
    {
        OnChannelReceivedData?.Invoke(channelName.FromCString(), buffer, size);
    }
    
    private void _OnDefaultCursor(IntPtr context)
    {
        OnDefaultCursor?.Invoke();
    }
    
    /// <summary>
    /// Without a handler the native side receives IntPtr.Zero.
    /// </summary>
    private IntPtr _OnDesktopSizeChanged(IntPtr context, int width, int height)
    {
        return OnDesktopSizeChanged?.Invoke(width, height) ?? IntPtr.Zero;
    }

    private void _OnError(IntPtr context, int code)
    {
        OnError?.Invoke(code);
    }
    
    private IntPtr _OnFreeCursor(IntPtr context, IntPtr id)
    {
        return OnFreeCursor?.Invoke(id) ?? IntPtr.Zero;
    }

    /// <summary>
    /// length is a byte count decoded as UTF-16, so 10 bytes become 5 characters. Text is decoded
    /// only when a handler is attached, and the result is true without one.
    /// </summary>
    private unsafe bool _OnGatewayMessage(IntPtr context, uint type, bool isDisplayMandatory, bool isConsentMandatory, nuint length,
       IntPtr message)
    {
        var result = true;
        if (OnGatewayMessage != null)
        {
            var text = Encoding.Unicode.GetString((byte*)message.ToPointer(), (int)length.ToUInt32());
            result = OnGatewayMessage?.Invoke(type, isDisplayMandatory, isConsentMandatory, text) ?? true;
        }
        return result;
    }

    private int _OnLogonErrorInfo(IntPtr context, uint data, uint type)
    {
        return OnLogonErrorInfo?.Invoke(data, type) ?? 0;
    }
    
    private void _OnNewCursor(
        IntPtr context,
        IntPtr id,
        IntPtr data,
        uint x,
        uint y,
        uint w,
        uint h,
        uint hotX,
        uint hotY)
    {
        OnNewCursor?.Invoke(id, data, x, y, w, h, hotX, hotY);
    }

    private void _OnRegionUpdated(IntPtr context, int x, int y, int width, int height)
    {
        OnRegionUpdated?.Invoke(x, y, width, height);
    }

    private void _OnSetCursor(IntPtr context, IntPtr id)
    {
        OnSetCursor?.Invoke(id);
    }

    /// <summary>
    /// All six strings are decoded before the handler runs; with no handler the result is false.
    /// </summary>
    private bool _OnVerifyCertificate(IntPtr context, IntPtr host, short port, IntPtr commonName,
        IntPtr subject, IntPtr issuer, IntPtr fingerprint, uint flags)
    {
        return OnVerifyCertificate?.Invoke(host.FromCString(), port, commonName.FromCString(), subject.FromCString(),
            issuer.FromCString(), fingerprint.FromCString(), flags) ?? false;
    }
    
    /// <summary>
    /// OnVerifyX509Certificate takes precedence: length bytes are copied into a managed array,
    /// parsed as an X509Certificate, and disposed once the handler returns. Only when that handler
    /// is absent does OnVerifyX509CertificateEx get the bytes, decoded through FromCString with
    /// length. With neither handler attached the result is false.
    /// </summary>
    private bool _OnVerifyX509Certificate(IntPtr context, IntPtr data, nuint length, IntPtr hostname, short port, uint flags)
    {
        var result = false;
        if (OnVerifyX509Certificate != null)
        {
            var certData = new byte[length];
            Marshal.Copy(data, certData, 0, (int)length);
            using (var certificate = new X509Certificate(certData))
            {
                result = OnVerifyX509Certificate(certificate, hostname.FromCString(), port, flags);
            }
        }
        else
        {
            return OnVerifyX509CertificateEx?.Invoke(data.FromCString((int)length), hostname.FromCString(), port, flags) ?? false;
        }

        return result;
    }
}
