/*
 * Labels used around keys; lblCancel repeats the text of butCancel.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class UIResources
    {
        public static string lblCancel => "Cancel";
        public static string lblMyPersonalPrivateKey => "My personal private key";
    }
}
