namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where an entry's permissions come from: its folder (Default), its own list (Custom), or
    /// no one's (none: the main setting applies).
    /// </summary>
    public enum SecurityRoleOverride
    {
        Default,
        Custom,
        none
    }
}
