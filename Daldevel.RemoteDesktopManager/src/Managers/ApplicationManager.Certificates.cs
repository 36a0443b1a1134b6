using System;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The server certificates the program is not sure of: a connection's certificate check queues
    /// a prompt, the heartbeat shows it, and the answer is remembered (always, in the known hosts
    /// file; this time, in memory; refused, for a while).
    /// </summary>
    public static partial class ApplicationManager
    {
        private static readonly TimeSpan AbortedCertificatesLifetime = TimeSpan.FromMinutes(1);

        /// <summary>
        /// The check a connection makes on its server's certificate. A certificate without errors,
        /// or one the user trusts, passes. Any other fails and, unless the user refused it a moment
        /// ago, is queued for the prompt of the next heartbeat.
        /// </summary>
        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            X509Certificate2 certificate2 = new X509Certificate2(certificate);
            string prettyHash = string.Join(":", Enumerable.Range(0, certificate2.Thumbprint.Length / 2).Select(index => certificate2.Thumbprint.Substring(index * 2, 2)));

            lock (certificateLock)
            {
                if (knownCertificatesMemory.ContainsKey(prettyHash) || IsKnownCertificate(prettyHash))
                {
                    return true;
                }

                if (DateTime.Now - abortedCertificatesTimestamp > AbortedCertificatesLifetime)
                {
                    abortedCertificates.Clear();
                }

                if (!abortedCertificates.ContainsKey(prettyHash) && !pendingCertificatePrompts.ContainsKey(prettyHash))
                {
                    pendingCertificatePrompts.Add(prettyHash, Tuple.Create(certificate2, chain, prettyHash));
                    UIService.WillPromptForCertificate = true;
                }
            }

            LogCertificateValidation(certificate2, chain);
            return false;
        }

        private static bool IsKnownCertificate(string prettyHash)
        {
            string fileName = FileManager.CurrentSSLCertificateKnownHostFileName;
            return File.Exists(fileName) && File.ReadAllLines(fileName).Contains(prettyHash);
        }

        /// <summary>
        /// Asks whether to trust the certificate, with its diagnostic as details, and remembers
        /// the answer.
        /// </summary>
        private static void ShowCertificatePrompt(ConnectionEngine engine, X509Certificate2 certificate, X509Chain chain, string prettyHash)
        {
            string message = string.Format(MsgResources.TheCertificateOfXIsNotTrusted, certificate.GetNameInfo(X509NameType.SimpleName, false));
            string details = prettyHash + Environment.NewLine + DiagnoseCertificate(new X509Certificate2Collection(certificate), chain);
            DialogResult answer = UIService.ShowYesNoCancelMessage(null, message + Environment.NewLine + details, UIResources.butTrustAlways, UIResources.butTrustOnce, UIResources.butCancel);

            lock (certificateLock)
            {
                switch (answer)
                {
                    case DialogResult.Yes:
                        Directory.CreateDirectory(Path.GetDirectoryName(FileManager.CurrentSSLCertificateKnownHostFileName));
                        File.AppendAllLines(FileManager.CurrentSSLCertificateKnownHostFileName, new[] { prettyHash });
                        knownCertificatesMemory[prettyHash] = certificate.Thumbprint;
                        break;
                    case DialogResult.No:
                        knownCertificatesMemory[prettyHash] = certificate.Thumbprint;
                        break;
                    default:
                        abortedCertificates[prettyHash] = certificate.Thumbprint;
                        abortedCertificatesTimestamp = DateTime.Now;
                        break;
                }
            }
        }
    }
}
