// Stand-in for the password-manager client library (PasswordManagerAccess.Duo): the Duo devices, factors and the UI that chooses among them.
namespace PasswordManagerAccess.Duo
{
    public enum DuoFactor
    {
        Push,
        Call,
        Passcode,
        SendPasscodesBySms
    }

    public enum DuoStatus
    {
        Success,
        Error,
        Info
    }

    public class DuoDevice
    {
        public DuoDevice(string id, string name, DuoFactor[] factors)
        {
            Id = id;
            Name = name;
            Factors = factors;
        }

        public string Id { get; }

        public string Name { get; }

        public DuoFactor[] Factors { get; }
    }

    public class DuoChoice
    {
        public DuoChoice(DuoDevice device, DuoFactor factor, bool rememberMe)
        {
            Device = device;
            Factor = factor;
            RememberMe = rememberMe;
        }

        public DuoDevice Device { get; }

        public DuoFactor Factor { get; }

        public bool RememberMe { get; }
    }

    public interface IDuoUi
    {
        /// <summary>The device and factor chosen; null to cancel.</summary>
        DuoChoice ChooseDuoFactor(DuoDevice[] devices);

        /// <summary>The passcode; null to cancel.</summary>
        string ProvideDuoPasscode(DuoDevice device);

        void UpdateDuoStatus(DuoStatus status, string text);
    }
}
