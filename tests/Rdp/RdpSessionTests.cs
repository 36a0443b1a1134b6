/*
 * Connects sessions to a loopback TCP listener and checks what the engine reports through its
 * callbacks and state: the credentials the authentication handlers see, settings echoed in the
 * debug log, certificate checks, channel and desktop-size events, and the last-error codes left by
 * failed, refused or cancelled connections. Most tests build the session with Sessions.Create,
 * which supplies credentials and accepts the certificate. Tests that need other credentials or no
 * certificate handler call TryCreate and SetConnectionInfo themselves. Disconnect, AbortConnect
 * and a server-side close each end with ShallDisconnect true and CheckEventHandles false.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Daldevel.Rdp.Native;
using Xunit;

namespace Daldevel.Tests.Rdp;

public class RdpSessionTests
{
    /// <summary>
    /// Raw last-error values compared directly with GetLastError. One test also checks the name the
    /// lookup gives to ConnectFailed.
    /// </summary>
    private const uint ConnectFailed = 0x00020006;
    private const uint TlsConnectFailed = 0x00020008;
    private const uint ConnectCancelled = 0x0002000B;

    [Theory]
    [InlineData(@"CORP\alice", "", CredentialParsingBehaviour.Split, "alice", "CORP")]
    [InlineData("alice@corp.example", "", CredentialParsingBehaviour.Split, "alice", "corp.example")]
    [InlineData("alice", "CORP", CredentialParsingBehaviour.Join, @"CORP\alice", "")]
    [InlineData(@"CORP\alice", "OTHER", CredentialParsingBehaviour.None, @"CORP\alice", "OTHER")]
    public void ConnectionInfoParsesCredentialsAndAuthenticateFillsThePassword(string username, string domain, CredentialParsingBehaviour parsing, string expectedUser, string expectedDomain)
    {
        using var server = new LoopbackServer();
        Assert.True(NativeRdp.TryCreate(out var rdp));
        using (rdp)
        {
            string seenUser = null, seenDomain = null;
            // The password is empty, so the authentication handler is consulted. The host keeps
            // its surrounding spaces, and Connect is still expected to succeed with them.
            rdp.SetConnectionInfo(" 127.0.0.1 ", username, "", domain, 32, server.Port, 0, parsing);
            rdp.OnVerifyCertificate += (host, port, commonName, subject, issuer, fingerprint, flags) => true;
            rdp.OnAuthenticate += (ref string user, ref string password, ref string dom, ref CredentialParsingBehaviour p, NativeRdp.AuthReason reason) =>
            {
                (seenUser, seenDomain) = (user, dom);
                // Writing through the ref parameter hands the password back to the session for
                // this connection.
                password = "secret";
                return true;
            };

            Assert.True(rdp.Connect());
            Assert.Equal(expectedUser, seenUser);
            Assert.Equal(expectedDomain, seenDomain);
            rdp.Disconnect();
        }
    }

    [Fact]
    public void ConfigurationReachesTheEngineSettings()
    {
        // Debug logging is opened before any setting is changed, so the engine's echo of each
        // setting is collected.
        using var log = new EngineLog(NativeRdp.WLOG_DEBUG);
        Assert.True(NativeRdp.TryCreate(out var rdp));
        rdp.SetSecurityInfo(true, false);
        rdp.SetConsoleMode(true, false);
        // With Split parsing, the gateway username is broken into FreeRDP_GatewayUsername and
        // FreeRDP_GatewayDomain, as the expected lines show.
        Assert.True(rdp.SetGatewaySettings("gw.example", 443, @"CORP\gwuser", "pw", "", false, true, false, CredentialParsingBehaviour.Split));
        rdp.PerformanceFlags = NativeRdp.GetPerformanceFlags(true, false, false, false, false, true);
        // The expected echo shows the TLS 1.2 constant as its decimal value, 771.
        rdp.EnforceTlsMinVersion = NativeRdp.TLS1_2_VERSION;
        rdp.CompressionEnabled = false;
        Assert.True(rdp.SetValueForName(Settings.FreeRDP_KerberosKdcUrl, "https://kdc.example"));

        // Only the first and last arguments are true, and the combined value holds exactly the
        // wallpaper and theming bits.
        Assert.Equal(NativeRdp.PERF_DISABLE_WALLPAPER | NativeRdp.PERF_DISABLE_THEMING, NativeRdp.GetPerformanceFlags(true, false, false, false, false, true));
        foreach (var setting in new[] { "FreeRDP_TlsSecurity = TRUE", "FreeRDP_RdpSecurity = TRUE", "FreeRDP_ConsoleSession = TRUE",
            "FreeRDP_GatewayUsername = gwuser", "FreeRDP_GatewayDomain = CORP", "FreeRDP_DisableWallpaper = TRUE", "FreeRDP_DisableThemes = TRUE",
            "FreeRDP_AllowFontSmoothing = FALSE", "FreeRDP_TLSMinVersion = 771", "FreeRDP_CompressionEnabled = FALSE", "FreeRDP_KerberosKdcUrl = https://kdc.example" })
        {
            Assert.True(log.Contains(setting), setting);
        }

        // Dispose sets Handle to zero, and the second Dispose call is expected not to throw.
        rdp.Dispose();
        Assert.Equal(IntPtr.Zero, rdp.Handle);
        rdp.Dispose();
    }

    [Fact]
    public void ConnectRaisesTheEventsAndDisconnectEndsTheSession()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        string certificateHost = null;
        ushort certificatePort = 0;
        var desktop = (0, 0);
        var region = (0, 0, 0, 0);
        var channels = new List<string>();
        // The certificate handler records the host and port so the test can check that they match
        // the address Connect dialled.
        rdp.OnVerifyCertificate += (host, port, commonName, subject, issuer, fingerprint, flags) =>
        {
            (certificateHost, certificatePort) = (host, (ushort)port);
            return true;
        };
        rdp.OnDesktopSizeChanged += (width, height) => { desktop = (width, height); return IntPtr.Zero; };
        rdp.OnRegionUpdated += (x, y, width, height) => region = (x, y, width, height);
        rdp.OnChannelConnected += channels.Add;
        // Width is set on its own while SetDesktopHeight returns the height it applied. Together
        // they give the 1280x800 size that the desktop and region callbacks report.
        rdp.SetDesktopWidth(1280);
        Assert.Equal(800u, rdp.SetDesktopHeight(800));
        // A comma-and-space separated list. Each name is expected once through OnChannelConnected,
        // in list order.
        rdp.CreateVirtualChannels("echo, rdpsnd");

        Assert.True(rdp.Connect());
        // Accepts the engine's TCP connection after Connect has returned and holds it open until
        // the test ends.
        using var client = server.Accept();
        Assert.Equal(("127.0.0.1", (ushort)server.Port), (certificateHost, certificatePort));
        Assert.Equal((1280, 800), desktop);
        // The first region update covers the whole desktop, from the origin to the full width and
        // height.
        Assert.Equal((0, 0, 1280, 800), region);
        Assert.Equal(new[] { "echo", "rdpsnd" }, channels);
        Assert.Equal(0u, rdp.GetLastError());
        // While the session is live, CheckEventHandles succeeds and no disconnect is pending.
        Assert.True(rdp.CheckEventHandles(IntPtr.Zero));
        Assert.False(rdp.ShallDisconnect());

        // After Disconnect, the session reports a pending disconnect and its event handling fails.
        Assert.True(rdp.Disconnect());
        Assert.True(rdp.ShallDisconnect());
        Assert.False(rdp.CheckEventHandles(IntPtr.Zero));
    }

    [Fact]
    public void ServerClosingTheConnectionEndsTheEventLoop()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        Assert.True(rdp.Connect());
        // The accepted connection is closed at once, so the engine sees the server hang up.
        server.Accept().Dispose();

        // The close is seen only by running the event loop, so the test pumps until
        // ShallDisconnect turns true.
        Assert.True(Sessions.Pump(rdp, rdp.ShallDisconnect));
        Assert.False(rdp.CheckEventHandles(IntPtr.Zero));
        rdp.Disconnect();
    }

    [Fact]
    public void AbortConnectAsksTheSessionToDisconnect()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        Assert.True(rdp.Connect());

        // AbortConnect on a connected session leaves the same state as a disconnect: a disconnect
        // is pending and event handling fails.
        Assert.True(rdp.AbortConnect());
        Assert.True(rdp.ShallDisconnect());
        Assert.False(rdp.CheckEventHandles(IntPtr.Zero));
    }

    [Fact]
    public void ClosedPortEndsInOnErrorAndANamedLastError()
    {
        // ClosedPort opens a listener and closes it again, so nothing accepts on the returned
        // port.
        using var rdp = Sessions.Create(LoopbackServer.ClosedPort());
        var errors = new List<int>();
        rdp.OnError += errors.Add;
        var desktopSizes = 0;
        rdp.OnDesktopSizeChanged += (width, height) => { desktopSizes++; return IntPtr.Zero; };

        Assert.False(rdp.Connect());
        // OnError receives the failure exactly once, with the same code that GetLastError returns
        // afterwards.
        Assert.Equal(new[] { (int)ConnectFailed }, errors);
        Assert.Equal(ConnectFailed, rdp.GetLastError());
        Assert.Equal("ERRCONNECT_CONNECT_FAILED", NativeRdp.GetLastErrorName(rdp.GetLastError()));
        Assert.Equal("The connection to the host failed.", NativeRdp.GetLastErrorString(rdp.GetLastError()));
        // No desktop-size event is raised when the connection fails.
        Assert.Equal(0, desktopSizes);
    }

    [Fact]
    public void RefusedCertificateStopsTheConnection()
    {
        using var server = new LoopbackServer();
        Assert.True(NativeRdp.TryCreate(out var rdp));
        using (rdp)
        {
            // No handler: the certificate is refused.
            rdp.SetConnectionInfo("127.0.0.1", "alice", "secret", "", 32, server.Port, 0);
            var channels = 0;
            rdp.OnChannelConnected += name => channels++;
            rdp.CreateVirtualChannels("echo");

            // With no certificate handler the TLS step fails, which leaves TlsConnectFailed, and
            // no channel is reported as connected.
            Assert.False(rdp.Connect());
            Assert.Equal(TlsConnectFailed, rdp.GetLastError());
            Assert.Equal(0, channels);
        }
    }

    [Fact]
    public void ServerCertificateGoesToTheX509HandlerAndItsRefusalStopsTheConnection()
    {
        using var server = new LoopbackServer();
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        // A self-signed P-256 certificate valid for one day. It only gives the X509 handler a
        // known subject to report.
        using var issued = new CertificateRequest("CN=rdp.example", key, HashAlgorithmName.SHA256).CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1));
        var pem = Encoding.ASCII.GetBytes(issued.ExportCertificatePem());
        // In the background, the listener accepts one connection and writes the certificate to it
        // as PEM text, which the handler is then expected to see.
        _ = Task.Run(() => { using var client = server.Accept(); client.GetStream().Write(pem); });
        using var rdp = Sessions.Create(server.Port);
        (string Subject, string Host, short Port) seen = default;
        // The X509 handler receives the certificate together with the host and the port as a
        // short. Returning false refuses the certificate.
        rdp.OnVerifyX509Certificate += (certificate, host, port, flags) =>
        {
            seen = (certificate.Subject, host, port);
            return false;
        };

        Assert.False(rdp.Connect());
        // The port is cast to short to match the handler's parameter type.
        Assert.Equal(("CN=rdp.example", "127.0.0.1", (short)server.Port), seen);
        Assert.Equal(TlsConnectFailed, rdp.GetLastError());
    }

    [Fact]
    public void RefusedAuthenticationCancelsAndMissingCredentialsFail()
    {
        using var server = new LoopbackServer();
        Assert.True(NativeRdp.TryCreate(out var rdp));
        using (rdp)
        {
            // No username, password or domain is given, so each attempt depends on what the
            // authentication handler returns.
            rdp.SetConnectionInfo("127.0.0.1", "", "", "", 32, server.Port, 0);
            rdp.OnVerifyCertificate += (host, port, commonName, subject, issuer, fingerprint, flags) => true;
            var answer = false;
            // The lambda reads answer each time it runs, so changing answer later changes the
            // outcome of the second attempt.
            rdp.OnAuthenticate += (ref string user, ref string password, ref string domain, ref CredentialParsingBehaviour parsing, NativeRdp.AuthReason reason) => answer;

            Assert.False(rdp.Connect());
            // A false answer cancels the connection, which is reported as ConnectCancelled.
            Assert.Equal(ConnectCancelled, rdp.GetLastError());

            answer = true;
            // Accepting without filling anything in leaves no credentials. Connect then fails with
            // the missing-credentials error, and the NLA SSPI error is SEC_E_NO_CREDENTIALS.
            Assert.False(rdp.Connect());
            Assert.Equal("ERRCONNECT_NO_OR_MISSING_CREDENTIALS", NativeRdp.GetLastErrorName(rdp.GetLastError()));
            Assert.Equal(NativeRdp.SEC_E_NO_CREDENTIALS, rdp.GetLastNlaSspiError());
        }
    }

    [Fact]
    public void GatewayWithoutPasswordAsksTheGatewayAuthentication()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        // No gateway password is given, so the gateway authentication handler is the one asked for
        // it.
        rdp.SetGatewaySettings("gw.example", 443, "gwuser@corp", "", "", false, true, false, CredentialParsingBehaviour.Split);
        NativeRdp.AuthReason? seenReason = null;
        string seen = null;
        rdp.OnGatewayAuthenticate += (ref string user, ref string password, ref string domain, ref CredentialParsingBehaviour parsing, NativeRdp.AuthReason reason) =>
        {
            (seen, seenReason) = ($@"{domain}\{user}", reason);
            password = "gwsecret";
            return true;
        };

        Assert.True(rdp.Connect());
        Assert.Equal((@"corp\gwuser", NativeRdp.AuthReason.GW_AUTH_HTTP), (seen, seenReason));
        rdp.Disconnect();
    }
}
