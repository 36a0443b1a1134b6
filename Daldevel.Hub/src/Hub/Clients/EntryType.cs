/*
 * Kinds of vault entry the hub stores; EntryMetadata.Type holds one.
 */
namespace Daldevel.Hub.Clients;

public enum EntryType
{
	Unknown,
	Credential,
	PamCredential,
	SecureNote,
	SshKey,
	ServerConfiguration,
	WebAuth
}
