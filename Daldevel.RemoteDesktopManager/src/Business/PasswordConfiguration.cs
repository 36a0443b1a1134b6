namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Settings of the password generator.
    /// </summary>
    public class PasswordConfiguration
    {
        public int Length { get; set; } = 16;

        public bool UseSymbols { get; set; } = true;
    }
}
