/*
 * Tests server-certificate handling in ApplicationManager and PingService, using self-signed
 * certificates that are in date but chain to an untrusted root. DiagnoseCertificate must give a
 * text report whose revocation mode follows the option unless the policy file forces it. An
 * untrusted certificate is refused by ValidateServerCertificate or IsUrlOnline, and the
 * application heartbeat then shows a single trust prompt. After the prompt, the answer decides
 * later validations and whether the known-host file is written.
 */
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Xunit;

namespace Daldevel.Tests.Application;

public class CertificateTests
{
    /// <summary>
    /// The certificate uses a 2048-bit RSA key signed with SHA-256. It is valid from a day ago to a
    /// day ahead, so it is in date, and its only chain problem is its self-signed root, reported as
    /// UntrustedRoot.
    /// </summary>
    private static X509Certificate2 SelfSigned(string name)
    {
        using RSA key = RSA.Create(2048);
        var request = new CertificateRequest("CN=" + name, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
    }

    [Fact]
    public void SelfSignedCertificateIsReportedNotValidWithItsStatus()
    {
        using var config = new ConfigFolder();
        // Options are loaded because the report's revocation mode depends on the
        // CheckForServerCertificateRevocation option, as the theory below shows.
        OptionManager.LoadOptions();
        using X509Certificate2 certificate = SelfSigned("diagnose.test");

        string report = ApplicationManager.DiagnoseCertificate(new X509Certificate2Collection(certificate), new X509Chain());

        Assert.Contains("ISSUED TO : diagnose.test", report);
        Assert.Contains("REVOCATION MODE : Online", report);
        Assert.Contains("CERTIFICATE VALID : False", report);
        Assert.Contains("[LEAF] - Not Valid - CN=diagnose.test", report);
        Assert.Contains("Certificate status : UntrustedRoot", report);
        // An empty certificate collection gives an empty report, and so does a null chain with a
        // certificate.
        Assert.Equal(string.Empty, ApplicationManager.DiagnoseCertificate(new X509Certificate2Collection(), new X509Chain()));
        Assert.Equal(string.Empty, ApplicationManager.DiagnoseCertificate(new X509Certificate2Collection(certificate), null));
    }

    /// <summary>
    /// The cases show how the policy value works. With 0 the option decides: true gives Online and
    /// false gives NoCheck. A value of 1 gives Online even with the option false, and 2 gives
    /// NoCheck even with the option true.
    /// </summary>
    [Theory]
    [InlineData(true, 0, "Online")]
    [InlineData(false, 0, "NoCheck")]
    [InlineData(false, 1, "Online")]
    [InlineData(true, 2, "NoCheck")]
    public void RevocationModeComesFromTheOptionUnlessThePolicyDecides(bool option, int policy, string mode)
    {
        using var config = new ConfigFolder();
        OptionManager.LoadOptions();
        OptionManager.Options.CheckForServerCertificateRevocation = option;
        // The application data folder is created so the policy file can be written inside it.
        Directory.CreateDirectory(FileManager.ApplicationDataDirectory);
        File.WriteAllText(PolicyManager.PolicyFileName, $"<Policy><CheckForServerCertificateRevocation>{policy}</CheckForServerCertificateRevocation></Policy>");
        using X509Certificate2 certificate = SelfSigned("policy.test");

        Assert.Contains("REVOCATION MODE : " + mode, ApplicationManager.DiagnoseCertificate(new X509Certificate2Collection(certificate), new X509Chain()));
    }

    [Fact]
    public void InternalDiagnosticIsEmptyWithoutTheVerifyingTool()
    {
        using X509Certificate2 certificate = SelfSigned("internal.test");
        // In this environment the internal diagnosis is expected to be empty, both for a real
        // certificate and for null.
        Assert.Equal(string.Empty, ApplicationManager.DiagnoseCertificateInternal(certificate));
        Assert.Equal(string.Empty, ApplicationManager.DiagnoseCertificateInternal(null));
    }

    /// <summary>
    /// Each answer has its own expected result. "1" makes the certificate trusted and writes the
    /// known-host file. "2" makes it trusted but writes no file. "3" leaves it untrusted and writes
    /// no file.
    /// </summary>
    [Theory]
    [InlineData("2", true, false)]
    [InlineData("1", true, true)]
    [InlineData("3", false, false)]
    public void QueuedPromptIsShownOnceOnTheHeartbeatAndItsAnswerRemembered(string answer, bool trusted, bool known)
    {
        using var config = new ConfigFolder();
        OptionManager.LoadOptions();
        using X509Certificate2 certificate = SelfSigned("prompt" + answer + ".test");
        using var chain = new X509Chain();

        // Two refusals of the same certificate come before any heartbeat. The single prompt
        // counted below shows that a repeated failure does not queue a second prompt.
        Assert.False(ApplicationManager.ValidateServerCertificate(null, certificate, chain, SslPolicyErrors.RemoteCertificateChainErrors));
        Assert.False(ApplicationManager.ValidateServerCertificate(null, certificate, chain, SslPolicyErrors.RemoteCertificateChainErrors));

        using (var console = new ConsoleSession(answer))
        {
            ApplicationManager.OnApplicationHeartbeat(null, EventArgs.Empty);
            ApplicationManager.OnApplicationHeartbeat(null, EventArgs.Empty);
            // Splitting on the phrase and skipping the first piece leaves one piece per
            // occurrence, so Single means the prompt appeared exactly once across both heartbeats.
            Assert.Single(console.Output.Split("is not trusted").Skip(1));
        }

        Assert.Equal(trusted, ApplicationManager.ValidateServerCertificate(null, certificate, chain, SslPolicyErrors.RemoteCertificateChainErrors));
        Assert.Equal(known, File.Exists(FileManager.CurrentSSLCertificateKnownHostFileName));
        // Without policy errors, validation passes whatever the earlier answer was.
        Assert.True(ApplicationManager.ValidateServerCertificate(null, certificate, chain, SslPolicyErrors.None));
    }

    [Fact]
    public void UrlCheckOfAnUntrustedServerFailsPromptsOnTheHeartbeatAndPassesOnceTrustedAlways()
    {
        using var config = new ConfigFolder();
        OptionManager.LoadOptions();
        using X509Certificate2 certificate = SelfSigned("url.test");
        // Port 0 lets the system choose a free port, which is then read back from LocalEndpoint to
        // build the URL.
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        var url = $"https://127.0.0.1:{((IPEndPoint)server.LocalEndpoint).Port}/";
        // Each call serves one connection. It accepts a TLS client with the self-signed
        // certificate, reads request lines up to the blank line, and replies with an empty 200
        // response that closes the connection. That is why it is started again before the second
        // check.
        async Task Answer()
        {
            using var client = await server.AcceptTcpClientAsync();
            using var ssl = new SslStream(client.GetStream());
            await ssl.AuthenticateAsServerAsync(certificate);
            var reader = new StreamReader(ssl);
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
            {
            }

            await ssl.WriteAsync("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8.ToArray());
        }

        var service = new PingService();
        // The first connection is expected to fail during the handshake because the client refuses
        // the certificate. Its task is discarded and never awaited.
        _ = Answer();
        Assert.False(service.IsUrlOnline(url));

        using (var console = new ConsoleSession("1"))
        {
            // Answering "1" to the prompt queued by the failed check makes the certificate trusted
            // and records it in the known-host file.
            ApplicationManager.OnApplicationHeartbeat(null, EventArgs.Empty);
            Assert.Contains("url.test is not trusted", console.Output);
        }

        _ = Answer();
        Assert.True(service.IsUrlOnline(url));
        // The known-host file must contain the certificate's hash as colon-separated hex pairs.
        // BitConverter gives "AB-CD-...", which becomes "AB:CD:...".
        Assert.Contains(BitConverter.ToString(certificate.GetCertHash()).Replace('-', ':'), File.ReadAllText(FileManager.CurrentSSLCertificateKnownHostFileName));
        server.Stop();
    }
}
