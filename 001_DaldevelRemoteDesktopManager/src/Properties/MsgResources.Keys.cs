namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class MsgResources
    {
        public static string TheEnteredPasswordIsInvalid => "The entered password is invalid.";
    }
}
