// Stand-in for the maker's 1Password library (OnePasswordManagement): how a 1Password account signs in.
namespace OnePasswordManagement
{
    public enum OnePasswordLoginMethod
    {
        /// <summary>A user: email, master password and account key.</summary>
        UserAccount,

        /// <summary>A service account: its token in place of the password.</summary>
        ServiceAccount
    }
}
