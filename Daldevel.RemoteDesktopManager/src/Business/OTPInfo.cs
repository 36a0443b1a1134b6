using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A time-based one-time password setting. Code is the current code, worked out by OtpHelper
    /// when the info is read; it is never stored.
    /// </summary>
    public class OTPInfo
    {
        public string Key { get; set; }

        public int TimeStep { get; set; } = 30;

        public OTPCodeSize CodeSize { get; set; }

        public OTPHashAlgorithm HashAlgorithm { get; set; }

        public string QRCodeAccountName { get; set; }

        public string QRCodeApplicationName { get; set; }

        [XmlIgnore]
        public string Code { get; set; }
    }
}
