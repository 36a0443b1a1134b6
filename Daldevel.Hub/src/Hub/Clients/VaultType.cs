/*
 * Kinds of vault, with Local first, so it is the default value.
 */
namespace Daldevel.Hub.Clients;

public enum VaultType
{
	Local,
	Shared,
	LegacySharedVault,
	Personal
}
