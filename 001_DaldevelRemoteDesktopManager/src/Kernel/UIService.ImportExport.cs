using AppKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static partial class UIService
    {
        /// <summary>
        /// The entries of the file chosen: the program's own entry file or an RDP file imported, a
        /// file linked (ImportExportManager.ImportFiles).
        /// </summary>
        public static Connection[] ImportRDM()
        {
            NSOpenPanel panel = new NSOpenPanel { AllowedFileTypes = new[] { "rdm", "rdp", "vnc" } };
            return (panel.RunModal() == NSSavePanel.OK ? ImportExportManager.ImportFiles(new[] { panel.Filename }) : null) ?? new Connection[0];
        }
    }
}
