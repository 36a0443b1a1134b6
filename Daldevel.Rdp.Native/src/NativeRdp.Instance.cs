/*
 * Wraps one native RDP client instance behind a managed object. TryCreate runs the private
 * constructor, which gets a native handle and wires managed callback delegates to it, then
 * registers the session; a failure at any of these steps gives false. The write-only settings
 * properties and most instance methods pass Handle to static helpers, and many of those turn a
 * typed value into a string for SetValueForName under a Settings name. The Handle setter is the
 * single teardown point: under handleLock it unregisters callbacks, unregisters the session and
 * frees the previous native instance, and Dispose and the finalizer rely on that. Clipboard text
 * goes through the managed clipboard channel object, and the logging helpers pass caller details
 * to native printing as NUL-terminated UTF-8.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace Daldevel.Rdp.Native
{
    public partial class NativeRdp : System.IDisposable
    {
        /// <summary>
        /// Serialises replacement and teardown of the native handle; Connect and Disconnect take
        /// the same lock, so neither can run while the Handle setter is freeing or swapping the
        /// instance.
        /// </summary>
        private readonly object handleLock = new object();
        /// <summary>
        /// Zero means no native instance exists, either before creation, after a failed creation or
        /// after disposal; the setter uses this to decide whether there is anything to tear down.
        /// </summary>
        private nint handle = IntPtr.Zero;

        /// <summary>
        /// Reading gives the current native pointer, which every forwarding member below passes on;
        /// the setter is private, so only construction and Dispose change it.
        /// </summary>
        public nint Handle
        {
            get => handle;

            private set
            {
                lock (handleLock)
                {
                    // Teardown runs only for a non-zero previous handle, so the constructor's
                    // first assignment and any second Dispose skip it. Callbacks and the session
                    // are removed before Ffi.FreeInstance, so unregistration still sees a live
                    // native instance.
                    if(handle != IntPtr.Zero)
                    {
                        UnregisterCallbacks();
                        UnregisterSession(this);
                        Ffi.FreeInstance(handle);
                        handle = IntPtr.Zero;
                    }

                    handle = value;
                }
            }
        }
        /// <summary>
        /// Each settings property is write-only and forwards to the native instance at the moment
        /// it is set. Any bool result from the static helper is not returned to the caller. Use the
        /// matching method or SetValueForName when success has to be checked.
        /// </summary>
        public string AlternateShell { set => SetAlternateShell(Handle, value); }
        public ushort AudioQualityMode { set => SetAudioQualityMode(Handle, value); }
        public ushort AudioFormat { set => SetAudioFormat(Handle, value); }
        public string AudioSubSystem { set => SetAudioSubSystem(Handle, value); }
        public string AuthenticationPackageList { set => SetAuthenticationPackageList(Handle, value); }
        public bool BitmapCacheEnabled { set => SetBitmapCacheEnabled(Handle, value); }
        public string ClientHostname { set => SetClientHostname(Handle, value); }

        /// <summary>
        /// Unlike the properties around it, this value is kept in a managed field and can be read
        /// back; assigning it makes no native call here.
        /// </summary>
        private CliprdrSettings clipboardSettings = new CliprdrSettings();
        public CliprdrSettings ClipboardSettings { get => clipboardSettings; set => clipboardSettings = value; }
        public bool CompressionEnabled { set => SetCompressionEnabled(Handle, value); }
        public uint CompressionLevel { set => SetCompressionLevel(Handle, value); }
        public bool DeactivateClientDecoding { set => SetDeactivateClientDecoding(Handle, value); }
        public bool DynamicResolutionUpdate { set => SetDynamicResolutionUpdate(Handle, value); }
        public ushort EnforceTlsMaxVersion { set => SetEnforceTlsMaxVersion(Handle, value); }
        public ushort EnforceTlsMinVersion { set => SetEnforceTlsMinVersion(Handle, value); }
        public uint GlyphCache { set => SetGlyphCache(Handle, value); }
        /// <summary>
        /// Forwards to SetPaths rather than to a setter named after the property.
        /// </summary>
        public string HomePath { set => SetPaths(Handle, value); }
        public string HyperVInfo { set => SetHyperVInfo(Handle, value); }
        public IntPtr InitialBuffer { set => SetInitialBuffer(Handle, value); }

        public string KerberosKdcUrl { set => SetKerberosKdcUrl(Handle, value); }
        public int KeyboardLayout { set => SetKeyboardLayout(Handle, value); }
        public string LoadBalanceInfo { set => SetLoadBalanceInfo(Handle, value); }

        public bool MultiTouchInput { set => SetMultiTouchInput(Handle, value); }

        public uint NetworkConnectionType { set => SetNetworkConnectionType(Handle, value); }
        public uint PerformanceFlags { set => SetPerformanceFlags(Handle, value); }
        public uint ProxyType { set => SetProxyType(Handle, value); }
        public bool RedirectAllDrives { set => SetRedirectAllDrives(Handle, value); }
        public bool RedirectClipboard { set => SetRedirectClipboard(Handle, value); }
        public bool RedirectHomeDrive { set => SetRedirectHomeDrive(Handle, value); }
        public bool RedirectPrinters { set => SetRedirectPrinters(Handle, value); }
        public bool RedirectSmartCards { set => SetRedirectSmartCards(Handle, value); }
        public bool RelaxOrderChecks { set => SetRelaxOrderChecks(Handle, value); }
        public string RemoteApplicationName { set => SetRemoteApplicationName(Handle, value); }
        public string RemoteApplicationProgram { set => SetRemoteApplicationProgram(Handle, value); }
        public string ShellWorkingDirectory { set => SetShellWorkingDirectory(Handle, value); }
        public bool SmartSizing { set => SetSmartSizing(Handle, value); }
        public string SSPIModule { set => SetSSPIModule(Handle, value); }
        public bool SupportDisplayControl { set => SetSupportDisplayControl(Handle, value); }
        public uint TcpAckTimeout { set => SetTcpAckTimeout(Handle, value); }

        public string UserSpecifiedServerName { set => SetUserSpecifiedServerName(Handle, value); }

        /// <summary>
        /// The Handle assignment goes through the setter, which skips teardown because handle
        /// starts at zero. Callbacks are registered only when creation produced a non-zero handle;
        /// a zero handle is left for TryCreate to reject. Session registration is done by
        /// TryCreate, not here.
        /// </summary>
        private NativeRdp()
        {
            Handle = CreateInstance();
            if(Handle != IntPtr.Zero)
            {
                RegisterCallbacks();
            }

        }

        /// <summary>
        /// Lets a NativeRdp be passed wherever an IntPtr instance is expected, such as the public
        /// static helpers below; a null reference converts to zero instead of throwing.
        /// </summary>
        public static implicit operator IntPtr(NativeRdp rdp)
        {
            return rdp == null ? IntPtr.Zero : rdp.Handle;
        }

        /// <summary>
        /// Three outcomes end in false, and rdp stays null for each: the constructor throws, the
        /// handle is zero, or RegisterSession refuses the instance. Only the last case disposes
        /// explicitly. In the zero-handle case the object is simply dropped, and its finalizer
        /// later finds handle zero and frees nothing.
        /// </summary>
        public static bool TryCreate(out NativeRdp rdp)
        {
            rdp = null;

            NativeRdp res;

            try
            {
                res = new NativeRdp();
            }
            catch
            {
                return false;
            }

            if(res.Handle == IntPtr.Zero)
            {
                return false;
            }

            if(!RegisterSession(res))
            {
                // Dispose assigns zero through the Handle setter, which unregisters callbacks and
                // the session and frees the native instance before false is returned.
                res.Dispose();
                return false;
            }

            rdp = res;
            return true;
        }

        /// <summary>
        /// Both paths only assign zero to Handle, so all native cleanup lives in the setter. A
        /// repeated call finds handle already zero and does nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            Handle = IntPtr.Zero;
        }

        public void Dispose()
        {
            Dispose(true);
            // The native instance is already freed at this point, so the finalizer is suppressed
            // to avoid a second pass through the setter.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Fallback for objects that were never disposed: it frees the native instance through the
        /// same setter path.
        /// </summary>
        ~NativeRdp()
        {
            Dispose(false);
        }



        /// <summary>
        /// OnCreateCliprdr is internal, so only this assembly can subscribe to it; the other events
        /// are public.
        /// </summary>
        internal event CreateCliprdrEventHandler OnCreateCliprdr;
        public event AuthenticateEventHandler OnAuthenticate;
        public event AuthenticateEventHandler OnGatewayAuthenticate;
        public event BeforeClientCopyEventHandler OnBeforeClientCopy;
        public event BeforeServerCopyEventHandler OnBeforeServerCopy;
        public event ChannelConnectedEventHandler OnChannelConnected;
        public event ChannelReceivedDataEventHandler OnChannelReceivedData;
        public event ClipboardChangedEventHandler OnClipboardChanged;
        public event ClipboardOperationFailedEventHandler OnClipboardOperationFailed;
        public event DefaultCursorEventHandler OnDefaultCursor;
        public event DesktopSizeChangedEventHandler OnDesktopSizeChanged;
        public event ErrorEventHandler OnError;
        public event FreeCursorEventHandler OnFreeCursor;
        public event GatewayMessageEventHandler OnGatewayMessage;
        public event LogonErrorInfoEventHandler OnLogonErrorInfo;
        public event NewCursorEventHandler OnNewCursor;
        public event RegionUpdatedEventHandler OnRegionUpdated;
        public event SetCursorEventHandler OnSetCursor;
        public event VerifyCertificateEventHandler OnVerifyCertificate;
        public event VerifyX509CertificateEventHandler OnVerifyX509Certificate;
        public event VerifyX509CertificateRawEventHandler OnVerifyX509CertificateEx;
        /// <summary>
        /// The lock is held for the whole native connect call, so a concurrent Dispose waits until
        /// Connect returns, and a Connect that starts after disposal passes a zero handle.
        /// </summary>
        public bool Connect()
        {
            lock (handleLock)
            {
                return Connect(Handle);
            }

        }
        public bool Disconnect()
        {
            lock (handleLock)
            {
                return Disconnect(Handle);
            }
        }

        /// <summary>
        /// The caller's buffer pointer is passed to the native call unchanged.
        /// </summary>
        public bool CheckEventHandles(IntPtr buffer)
        {
            return CheckEventHandles(Handle, buffer);
        }

        public bool AbortConnect()
        {
            return AbortConnect(Handle);
        }

        public uint GetLastError()
        {
            return GetLastError(Handle);
        }

        public uint GetLastNlaSspiError()
        {
            return GetLastNlaSspiError(Handle);
        }

        /// <summary>
        /// Starts from PERF_FLAG_NONE and adds one constant for each requested option. For example,
        /// disableWallpaper and disableThemes set to true give PERF_FLAG_NONE +
        /// PERF_DISABLE_WALLPAPER + PERF_DISABLE_THEMING. The result is meant for the
        /// PerformanceFlags property; unlike the obsolete seven-argument SetPerformanceFlags, it
        /// has no bitmap-cache option.
        /// </summary>
        public static uint GetPerformanceFlags(bool disableWallpaper, bool allowFontSmoothing, bool allowDesktopComposition, bool disableFullWindowDrag, bool disableMenuAnims, bool disableThemes)
        {
            uint performanceFlags = PERF_FLAG_NONE;

            if(disableFullWindowDrag)
            {
                performanceFlags += PERF_DISABLE_FULLWINDOWDRAG;
            }

            if(disableMenuAnims)
            {
                performanceFlags += PERF_DISABLE_MENUANIMATIONS;
            }

            if(disableThemes)
            {
                performanceFlags += PERF_DISABLE_THEMING;
            }

            if(disableWallpaper)
            {
                performanceFlags += PERF_DISABLE_WALLPAPER;
            }

            if(allowDesktopComposition)
            {
                performanceFlags += PERF_ENABLE_DESKTOP_COMPOSITION;
            }

            if(allowFontSmoothing)
            {
                performanceFlags += PERF_ENABLE_FONT_SMOOTHING;
            }

            return performanceFlags;
        }

        public void RedirectDrive(string name, string path)
        {
            RedirectDrive(Handle, name, path);
        }

        /// <summary>
        /// Calls the static SendClipboard overload that takes the handle, not the instance
        /// SendClipboard(string) below, which goes through the managed clipboard channel.
        /// </summary>
        public void SendClipboardText(string text)
        {
            SendClipboard(Handle, text);
        }

        public void SendCursorEvent(int x, int y, int flags)
        {
            SendCursorEvent(Handle, x, y, flags);
        }
        public void SendCursorEventEx(int x, int y, int flags)
        {
            SendCursorEventEx(Handle, x, y, flags);
        }

        public bool SendFocusInEvent(short toggleStates)
        {
            return SendFocusInEvent(Handle, toggleStates);
        }

        public void SendScanCode(int flags, uint scanCode)
        {
            SendScanCode(Handle, flags, scanCode);
        }

        public bool SendSynchronizeEvent(uint flags)
        {
            return SendSynchronizeEvent(Handle, flags);
        }

        /// <summary>
        /// The int overload carries no key-down or key-up state; the replacement takes a ushort
        /// code and an explicit down flag.
        /// </summary>
        [Obsolete("Please use SendUnicode(ushort, bool) instead", false)]
        public void SendUnicode(int unicode)
        {
            SendUnicode(Handle, unicode);
        }

        public void SendUnicode(ushort unicode, bool down)
        {
            SendUnicode(Handle, unicode, down);
        }

        public void SendVirtualKeyCode(int keycode, bool down)
        {
            SendVirtualKeyCode(Handle, keycode, down);
        }

        public uint SetDesktopWidth(uint desktopWidth)
        {
            return SetDesktopWidth(Handle, desktopWidth);
        }

        public uint SetDesktopHeight(uint desktopHeight)
        {
            return SetDesktopHeight(Handle, desktopHeight);
        }

        /// <summary>
        /// Desktop size is not part of this call; set it through SetDesktopWidth and
        /// SetDesktopHeight, or SendMonitorLayout once connected.
        /// </summary>
        public bool SetConnectionInfo(string hostname, string username, string password, string domain, uint colorDepth, uint port, int codecLevel, CredentialParsingBehaviour parsingBehaviour = CredentialParsingBehaviour.None)
        {
            return SetConnectionInfo(Handle, hostname, username, password, domain, colorDepth, port, codecLevel, parsingBehaviour);
        }

        /// <summary>
        /// Older form that also takes width and height in the same call.
        /// </summary>
        [Obsolete("Please use SetConnectionInfo(string, string, string, string, uint, uint, int) instead", false)]
        public bool SetConnectionInfo(string hostname, string username, string password, string domain, uint width, uint height, uint colorDepth, uint port, int codecLevel, CredentialParsingBehaviour parsingBehaviour = CredentialParsingBehaviour.None)
        {
            return SetConnectionInfo(Handle, hostname, username, password, domain, width, height, colorDepth, port, codecLevel, parsingBehaviour);
        }

        public void SetSecurityInfo(bool useTLS, bool useNLA, bool useRDP = true)
        {
            SetSecurityInfo(Handle, useTLS, useNLA, useRDP);
        }

        [Obsolete("Use ClientHostname property instead", false)]
        public bool SetClientHostname(string clientHostname)
        {
            return SetClientHostname(Handle, clientHostname);
        }

        public void SetConsoleMode(bool useConsoleMode, bool useRestrictedAdminMode)
        {
            SetConsoleMode(Handle, useConsoleMode, useRestrictedAdminMode);
        }

        public bool SetGatewaySettings(string hostname, uint port, string username, string password, string domain, bool bypassLocal, bool httpTransport, bool rpcTransport, CredentialParsingBehaviour parsingBehaviour = CredentialParsingBehaviour.None)
        {
            return SetGatewaySettings(Handle, hostname, port, username, password, domain, bypassLocal, httpTransport, rpcTransport, parsingBehaviour);
        }

        public void SetRedirectAudio(int redirectSound, bool redirectCapture)
        {
            SetRedirectAudio(Handle, redirectSound, redirectCapture);
        }

        [Obsolete("Use DynamicResolutionUpdate property instead", false)]
        public bool SetDynamicResolutionUpdate(bool dynamicResolutionUpdate)
        {
            return SetDynamicResolutionUpdate(Handle, dynamicResolutionUpdate);
        }

        /// <summary>
        /// Unlike GetPerformanceFlags with the PerformanceFlags property, this overload also takes
        /// bitmapCacheEnabled.
        /// </summary>
        [Obsolete("Please use PerformanceFlags instead", false)]
        public void SetPerformanceFlags(bool disableWallpaper, bool allowFontSmoothing, bool allowDesktopComposition, bool bitmapCacheEnabled, bool disableFullWindowDrag, bool disableMenuAnims, bool disableThemes)
        {
            SetPerformanceFlags(Handle, disableWallpaper, allowFontSmoothing, allowDesktopComposition, bitmapCacheEnabled, disableFullWindowDrag, disableMenuAnims, disableThemes);
        }

        public void SetScaleFactor(uint desktopScaleFactor, uint deviceScaleFactor)
        {
            SetScaleFactor(Handle, desktopScaleFactor, deviceScaleFactor);
        }

        public bool SetValueForName(string name, string value)
        {
            return SetValueForName(Handle, name, value);
        }

        public bool ShallDisconnect()
        {
            return ShallDisconnect(Handle);
        }

        public int WaitForSingleObject()
        {
            return WaitForSingleObject(Handle);
        }

        public void CreateVirtualChannels(string channelNames)
        {
            CreateVirtualChannels(Handle, channelNames);
        }

        /// <summary>
        /// size is passed exactly as given and is not derived from message.
        /// </summary>
        public uint VirtualChannelWrite(string channelName, string message, int size)
        {
            return VirtualChannelWrite(Handle, channelName, message, size);
        }

        public void SendKeyEvent(int keycode, bool down)
        {
            SendKeyEvent(Handle, keycode, down);
        }

        public bool SendMonitorLayout(uint targetWidth, uint targetHeight)
        {
            return SendMonitorLayout(Handle, targetWidth, targetHeight);
        }

        public bool SendMonitorLayout(uint targetWidth, uint targetHeight, uint desktopScaleFactor, uint deviceScaleFactor)
        {
            return SendMonitorLayout(Handle, targetWidth, targetHeight, desktopScaleFactor, deviceScaleFactor);
        }

        /// <summary>
        /// Passing Handle as the first argument selects the static two-argument overload, so this
        /// and the other obsolete wrappers do not call themselves.
        /// </summary>
        [Obsolete("Use DeactivateClientDecoding property instead")]
        public bool SetDeactivateClientDecoding(bool value)
        {
            return SetDeactivateClientDecoding(Handle, value);
        }

        [Obsolete("Use RelaxOrderChecks property instead")]
        public bool SetRelaxOrderChecks(bool value)
        {
            return SetRelaxOrderChecks(Handle, value);
        }

        [Obsolete("Use GlyphCache property instead")]
        public bool SetGlyphCache(uint value)
        {
            return SetGlyphCache(Handle, value);
        }

        [Obsolete("Use EnforceTlsMinVersion property instead")]
        public bool SetEnforceTlsMinVersion(ushort value)
        {
            return SetEnforceTlsMinVersion(Handle, value);
        }

        [Obsolete("Use EnforceTlsMaxVersion property instead")]
        public bool SetEnforceTlsMaxVersion(ushort value)
        {
            return SetEnforceTlsMaxVersion(Handle, value);
        }

        [Obsolete("Use SSPIModule property instead")]
        public bool SetSSPIModule(string value)
        {
            return SetSSPIModule(Handle, value);
        }

        [Obsolete("Use UserSpecifiedServerName property instead")]
        public bool SetUserSpecifiedServerName(string value)
        {
            return SetUserSpecifiedServerName(Handle, value);
        }

        [Obsolete("Use AuthenticationPackageList property instead")]
        public bool SetAuthenticationPackageList(string value)
        {
            return SetAuthenticationPackageList(Handle, value);
        }

        [Obsolete("Use KerberosKdcUrl property instead")]
        public bool SetKerberosKdcUrl(string value)
        {
            return SetKerberosKdcUrl(Handle, value);
        }

        [Obsolete("Use CompressionEnabled property instead")]
        public bool SetCompressionEnabled(bool value)
        {
            return SetCompressionEnabled(Handle, value);
        }

        [Obsolete("Use CompressionLevel property instead")]
        public bool SetCompressionLevel(uint value)
        {
            return SetCompressionLevel(Handle, value);
        }

        [Obsolete("Use RemoteApplicationName property instead")]
        public bool SetRemoteApplicationName(string value)
        {
            return SetRemoteApplicationName(Handle, value);
        }

        [Obsolete("Use RemoteApplicationProgram property instead")]
        public bool SetRemoteApplicationProgram(string value)
        {
            return SetRemoteApplicationProgram(Handle, value);
        }

        [Obsolete("Use PerformanceFlags property instead")]
        public bool SetPerformanceFlags(uint value)
        {
            return SetPerformanceFlags(Handle, value);
        }

        [Obsolete("Use BitmapCacheEnabled property instead")]
        public bool SetBitmapCacheEnabled(bool value)
        {
            return SetBitmapCacheEnabled(Handle, value);
        }

        /// <summary>
        /// Does nothing when clipboardChannel is null or not a CliprdrImpl. Because SetClipboard
        /// returns true whenever that check passes, the format list is announced after every
        /// update, including one where empty text cleared the clipboard.
        /// </summary>
        public void SendClipboard(string text)
        {
            if(!(clipboardChannel is CliprdrImpl impl))
            {
                return;
            }
            if(SetClipboard(text))
            {
                impl.SendFormatList();
            }
        }

        /// <summary>
        /// Changes only the local clipboard store and announces nothing to the server. Null or
        /// empty text empties the store; any other text replaces the data under the format id
        /// looked up for MIME_TEXT_PLAIN. Returns false only when no CliprdrImpl channel exists.
        /// </summary>
        public bool SetClipboard(string text)
        {
            if(!(clipboardChannel is CliprdrImpl impl))
            {
                return false;
            }

            if(string.IsNullOrEmpty(text))
            {
                impl.Clipboard.Empty();
            }
            else
            {
                // The appended '\0' becomes one zero byte after encoding, so "hi" is stored as the
                // three bytes 0x68 0x69 0x00 and a native reader gets a terminated string.
                var buffer = Encoding.UTF8.GetBytes(text + '\0');
                impl.Clipboard.SetData(impl.Clipboard.GetFormatId(MIME_TEXT_PLAIN), buffer);
            }
            return true;
        }

        public bool HandleTouch(Input.TouchEventType flags, uint finger, uint pressure, int x, int y)
        {
            return HandleTouch(Handle, flags, finger, pressure, x, y);
        }

        public bool RegisterPen(PenEventType flags, int deviceId, double maxPressure)
        {
            return RegisterPen(Handle, flags, deviceId, maxPressure);
        }

        public bool IsPen(int deviceId)
        {
            return IsPen(Handle, deviceId);
        }

        public bool PenCancelAll()
        {
            return PenCancelAll(Handle);
        }

        public bool HandlePen(PenEventBuilder builder)
        {
            return HandlePen(Handle, builder.Flags, builder.DeviceId, builder.X, builder.Y, builder.Pressure, builder.Rotation, builder.TiltX, builder.TiltY);
        }

        /// <summary>
        /// Each delegate is stored in a field before its pointer is handed to native code. This
        /// keeps the delegate reachable for as long as the instance lives, because the garbage
        /// collector does not track references held by native code. Authentication and gateway
        /// authentication share one delegate type but use separate instances.
        /// </summary>
        private void RegisterCallbacks()
        {
            authenticateCallback = new AuthenticateCallback(_OnAuth);
            channelConnectedCallback = new ChannelConnectedCallback(_OnChannelConnected);
            channelDisconnectedCallback = new ChannelDisconnectedCallback(_OnChannelDisconnected);
            channelReceivedDataCallback = new ChannelReceivedDataCallback(_OnChannelReceivedData);
            defaultCursorCallback = new DefaultCursorCallback(_OnDefaultCursor);
            desktopSizeChangedCallback = new DesktopSizeChangedCallback(_OnDesktopSizeChanged);
            errorCallback = new ErrorCallback(_OnError);
            freeCursorCallback = new FreeCursorCallback(_OnFreeCursor);
            gatewayAuthenticateCallback = new AuthenticateCallback(_OnGatewayAuth);
            logonErrorInfoCallback = new LogonErrorInfoCallback(_OnLogonErrorInfo);
            newCursorCallback = new NewCursorCallback(_OnNewCursor);
            presentGatewayMessageCallback = new PresentGatewayMesssageCallback(_OnGatewayMessage);
            regionUpdatedCallback = new RegionUpdatedCallback(_OnRegionUpdated);
            setCursorCallback = new SetCursorCallback(_OnSetCursor);
            verifyCertificateCallback = new VerifyCertificateCallback(_OnVerifyCertificate);
            verifyX509CertificateCallback = new VerifyX509CertificateCallback(_OnVerifyX509Certificate);

            // Registration starts only after every delegate exists. The four cursor delegates are
            // handed over together in one call, in the order new, free, set, default.
            SetOnAuthenticate(Handle, authenticateCallback);
            SetOnChannelConnected(Handle, channelConnectedCallback);
            SetOnChannelDisconnected(Handle, channelDisconnectedCallback);
            SetOnChannelReceivedData(Handle, channelReceivedDataCallback);
            SetOnCursorNotifications(Handle, newCursorCallback, freeCursorCallback, setCursorCallback, defaultCursorCallback);
            SetOnDesktopSizeChanged(Handle, desktopSizeChangedCallback);
            SetOnError(Handle, errorCallback);
            SetOnGatewayAuthenticate(Handle, gatewayAuthenticateCallback);
            SetOnGatewayMessage(Handle, presentGatewayMessageCallback);
            SetOnLogonErrorInfo(Handle, logonErrorInfoCallback);
            SetOnRegionUpdated(Handle, regionUpdatedCallback);
            SetOnVerifyCertificate(Handle, verifyCertificateCallback);
            SetOnVerifyX509Certificate(Handle, verifyX509CertificateCallback);
        }

        /// <summary>
        /// These static setters write one named setting each. A ushort such as the TLS version
        /// converts implicitly to the uint overload and is sent as decimal text; a bool goes to the
        /// overload that sends "TRUE" or "FALSE".
        /// </summary>
        public static bool SetEnforceTlsMinVersion(IntPtr instance, ushort value)
        {
            return SetValueForName(instance, Settings.FreeRDP_TLSMinVersion, value);
        }

        public static bool SetEnforceTlsMaxVersion(IntPtr instance, ushort value)
        {
            return SetValueForName(instance, Settings.FreeRDP_TLSMaxVersion, value);
        }

        public static bool SetSSPIModule(IntPtr instance, string value)
        {
            return SetValueForName(instance, Settings.FreeRDP_SspiModule, value);
        }

        public static bool SetUserSpecifiedServerName(IntPtr instance, string value)
        {
            return SetValueForName(instance, Settings.FreeRDP_UserSpecifiedServerName, value);
        }

        public static bool SetAuthenticationPackageList(IntPtr instance, string value)
        {
            return SetValueForName(instance, Settings.FreeRDP_AuthenticationPackageList, value);
        }

        public static bool SetKerberosKdcUrl(IntPtr instance, string value)
        {
            return SetValueForName(instance, Settings.FreeRDP_KerberosKdcUrl, value);
        }

        public static bool SetCompressionEnabled(IntPtr instance, bool value)
        {
            return SetValueForName(instance, Settings.FreeRDP_CompressionEnabled, value);
        }

        public static bool SetCompressionLevel(IntPtr instance, uint value)
        {
            return SetValueForName(instance, Settings.FreeRDP_CompressionLevel, value);
        }

        public static bool SetRemoteApplicationName(IntPtr instance, string value)
        {
            return SetValueForName(instance, Settings.FreeRDP_RemoteApplicationName, value);
        }

        public static bool SetRemoteApplicationProgram(IntPtr instance, string value)
        {
            return SetValueForName(instance, Settings.FreeRDP_RemoteApplicationProgram, value);
        }

        public static bool SetMultiTouchInput(IntPtr instance, bool value)
        {
            return SetValueForName(instance, Settings.FreeRDP_MultiTouchInput, value);
        }

        /// <summary>
        /// The combined value is stored first, and Ffi.SplitPerformanceFlags then runs on the same
        /// instance. When storing fails, the split call is skipped and false is returned.
        /// </summary>
        public static bool SetPerformanceFlags(IntPtr instance, uint value)
        {
            if(SetValueForName(instance, Settings.FreeRDP_PerformanceFlags, value))
            {
                Ffi.SplitPerformanceFlags(instance);
                return true;
            }

            return false;
        }

        public static bool SetProxyType(IntPtr instance, uint value)
        {
            return SetValueForName(instance, Settings.FreeRDP_ProxyType, value);
        }

        public static bool SetBitmapCacheEnabled(IntPtr instance, bool value)
        {
            return SetValueForName(instance, Settings.FreeRDP_BitmapCacheEnabled, value);
        }

        /// <summary>
        /// The enum is cast to its underlying numeric value for the native call; the same applies
        /// to the pen flags below.
        /// </summary>
        public static bool HandleTouch(IntPtr instance, Input.TouchEventType flags, uint finger, uint pressure, int x, int y)
        {
            return Ffi.HandleTouch(instance, (uint) flags, finger, pressure, x, y);
        }

        public static bool RegisterPen(IntPtr instance, PenEventType flags, int deviceId, double maxPressure)
        {
            return Ffi.RegisterPen(instance, (uint) flags, deviceId, maxPressure);
        }

        public static bool IsPen(IntPtr instance, int deviceId)
        {
            return Ffi.IsPen(instance, deviceId);
        }

        public static bool PenCancelAll(IntPtr instance)
        {
            return Ffi.PenCancelAll(instance);
        }

        /// <summary>
        /// Chooses a native entry point from the optional values that are present. Branches are
        /// ordered from four values down to none, so the first match uses every supplied value, and
        /// all sixteen present/absent combinations have their own branch. For example, with only
        /// pressure and tilty set, every earlier test needs a missing value, and the
        /// pressure-and-tilty branch calls HandlePenPressureTiltY.
        /// </summary>
        public static bool HandlePen(IntPtr instance, PenEventType flags, int deviceId, int x, int y, double? pressure, uint? rotation, int? tiltx, int? tilty)
        {
            if(pressure.HasValue && rotation.HasValue && tiltx.HasValue && tilty.HasValue)
            {
                return Ffi.HandlePenPressureRotationTiltXTiltY(instance, (uint) flags, deviceId, x, y, pressure.Value, rotation.Value, tiltx.Value, tilty.Value);
            }
            else if(pressure.HasValue && rotation.HasValue && tiltx.HasValue)
            {
                return Ffi.HandlePenPressureRotationTiltX(instance, (uint) flags, deviceId, x, y, pressure.Value, rotation.Value, tiltx.Value);
            }
            else if(pressure.HasValue && rotation.HasValue && tilty.HasValue)
            {
                return Ffi.HandlePenPressureRotationTiltY(instance, (uint) flags, deviceId, x, y, pressure.Value, rotation.Value, tilty.Value);
            }
            else if(pressure.HasValue && tiltx.HasValue && tilty.HasValue)
            {
                return Ffi.HandlePenPressureTiltXTiltY(instance, (uint) flags, deviceId, x, y, pressure.Value, tiltx.Value, tilty.Value);
            }
            else if(rotation.HasValue && tiltx.HasValue && tilty.HasValue)
            {
                return Ffi.HandlePenRotationTiltXTiltY(instance, (uint) flags, deviceId, x, y, rotation.Value, tiltx.Value, tilty.Value);
            }
            else if(rotation.HasValue && tilty.HasValue)
            {
                return Ffi.HandlePenRotationTiltY(instance, (uint) flags, deviceId, x, y, rotation.Value, tilty.Value);
            }
            else if(rotation.HasValue && tiltx.HasValue)
            {
                return Ffi.HandlePenRotationTiltX(instance, (uint) flags, deviceId, x, y, rotation.Value, tiltx.Value);
            }
            else if(tiltx.HasValue && tilty.HasValue)
            {
                return Ffi.HandlePenTiltXTiltY(instance, (uint) flags, deviceId, x, y, tiltx.Value, tilty.Value);
            }
            else if(pressure.HasValue && rotation.HasValue)
            {
                return Ffi.HandlePenPressureRotation(instance, (uint) flags, deviceId, x, y, pressure.Value, rotation.Value);
            }
            else if(pressure.HasValue && tiltx.HasValue)
            {
                return Ffi.HandlePenPressureTiltX(instance, (uint) flags, deviceId, x, y, pressure.Value, tiltx.Value);
            }
            else if(pressure.HasValue && tilty.HasValue)
            {
                return Ffi.HandlePenPressureTiltY(instance, (uint) flags, deviceId, x, y, pressure.Value, tilty.Value);
            }
            else if(tiltx.HasValue)
            {
                return Ffi.HandlePenTiltX(instance, (uint) flags, deviceId, x, y, tiltx.Value);
            }
            else if(tilty.HasValue)
            {
                return Ffi.HandlePenTiltY(instance, (uint) flags, deviceId, x, y, tilty.Value);
            }
            else if(pressure.HasValue)
            {
                return Ffi.HandlePenPressure(instance, (uint) flags, deviceId, x, y, pressure.Value);
            }
            else if(rotation.HasValue)
            {
                return Ffi.HandlePenRotation(instance, (uint) flags, deviceId, x, y, rotation.Value);
            }
            else
            {
                // No optional value is present, so only flags, device and position are sent.
                return Ffi.HandlePen(instance, (uint) flags, deviceId, x, y);
            }
        }

        /// <summary>
        /// Booleans are sent as the uppercase strings "TRUE" and "FALSE".
        /// </summary>
        private static bool SetValueForName(IntPtr instance, string name, bool value)
        {
            return SetValueForName(instance, name, value ? "TRUE" : "FALSE");
        }

        /// <summary>
        /// Sent as plain decimal digits, so 30 becomes "30".
        /// </summary>
        private static bool SetValueForName(IntPtr instance, string name, uint value)
        {
            return SetValueForName(instance, name, value.ToString());
        }

        /// <summary>
        /// The compiler fills in the caller attributes at each call site, so the native log records
        /// the line, file and member of the code that called WLog_VRB, not of this helper. The
        /// other WLog_ helpers work the same way and differ only in level.
        /// </summary>
        public static void WLog_VRB(string tag, string message, [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string file = "", [CallerMemberName] string module = "")
        {
            PrintMessage(WLOG_TRACE, tag, message, lineNumber, file, module);
        }

        public static void WLog_DBG(string tag, string message, [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string file = "", [CallerMemberName] string module = "")
        {
            PrintMessage(WLOG_DEBUG, tag, message, lineNumber, file, module);
        }

        public static void WLog_INFO(string tag, string message, [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string file = "", [CallerMemberName] string module = "")
        {
            PrintMessage(WLOG_INFO, tag, message, lineNumber, file, module);
        }

        public static void WLog_WARN(string tag, string message, [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string file = "", [CallerMemberName] string module = "")
        {
            PrintMessage(WLOG_WARN, tag, message, lineNumber, file, module);
        }

        public static void WLog_ERR(string tag, string message, [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string file = "", [CallerMemberName] string module = "")
        {
            PrintMessage(WLOG_ERROR, tag, message, lineNumber, file, module);
        }

        public static void WLog_FATAL(string tag, string message, [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string file = "", [CallerMemberName] string module = "")
        {
            PrintMessage(WLOG_FATAL, tag, message, lineNumber, file, module);
        }

        /// <summary>
        /// The callers above always pass the caller details explicitly, so the defaults of these
        /// attributes are not used on those paths.
        /// </summary>
        private static void PrintMessage(int level, string tag, string message, [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string file = "", [CallerMemberName] string module = "")
        {
            // Each buffer is one byte longer than the string's UTF-8 length, and a new byte array
            // starts zero-filled, so the last byte remains a NUL terminator. For example, tag
            // "rdp" becomes { 'r', 'd', 'p', 0 }. A null tag or message throws in
            // Encoding.UTF8.GetByteCount before any native call.
            var tagBytes = new byte[Encoding.UTF8.GetByteCount(tag) + 1];
            Encoding.UTF8.GetBytes(tag).CopyTo(tagBytes, 0);
            var messageBytes = new byte[Encoding.UTF8.GetByteCount(message) + 1];
            Encoding.UTF8.GetBytes(message).CopyTo(messageBytes, 0);
            var fileBytes = new byte[Encoding.UTF8.GetByteCount(file) + 1];
            Encoding.UTF8.GetBytes(file).CopyTo(fileBytes, 0);
            var methodBytes = new byte[Encoding.UTF8.GetByteCount(module) + 1];
            Encoding.UTF8.GetBytes(module).CopyTo(methodBytes, 0);

            // The native argument order is tag, level, line, file, method, message, which differs
            // from this method's parameter order; the line number is cast to uint.
            Ffi.PrintMessage(tagBytes, level, (uint) lineNumber, fileBytes, methodBytes, messageBytes);
        }
    }
}
