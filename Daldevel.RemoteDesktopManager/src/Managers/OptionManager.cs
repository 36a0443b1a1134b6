using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business.Options;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Holds the application's option groups and reads and writes each as an XML file of its own
    /// (FileManager holds the paths). A missing file gives the group's default values.
    /// </summary>
    public static class OptionManager
    {
        public static Option Options { get; private set; } = new Option();

        public static OptionExtension OptionExtension { get; private set; } = new OptionExtension();

        public static OptionEncryption OptionEncryption { get; private set; } = new OptionEncryption();

        public static OptionSensitive OptionSensitive { get; private set; } = new OptionSensitive();

        public static bool OptionsLoaded { get; set; }

        /// <summary>
        /// Whether several instances of the program may run at once; read before the options are
        /// loaded, so it is read from the option file itself.
        /// </summary>
        public static bool AllowMultiInstance => LoadGroup<Option>(FileManager.OptionFileName).AllowMultiInstance;

        /// <summary>
        /// Loads every group. The encryption group comes first: the protected values of the main
        /// options are read according to it.
        /// </summary>
        public static void LoadOptions()
        {
            OptionEncryption = LoadGroup<OptionEncryption>(FileManager.OptionEncryptionFileName);
            OptionExtension = LoadGroup<OptionExtension>(FileManager.OptionExtensionFileName);
            OptionSensitive = LoadGroup<OptionSensitive>(FileManager.OptionSensitiveFileName);
            Options = LoadGroup<Option>(FileManager.OptionFileName);
            OptionsLoaded = true;
        }

        /// <summary>
        /// Saves every group. Until the options are loaded this is skipped, so that the defaults
        /// don't overwrite the user's files, unless forceSave is set.
        /// </summary>
        public static void SaveOptions(bool forceSave = false)
        {
            if (!OptionsLoaded && !forceSave)
            {
                return;
            }

            SaveOptionsEncryption();
            SaveOptionExtension();
            SaveOptionsSensitive();
            SerializationManager.SaveObjectToFile(Options, FileManager.OptionFileName);
        }

        public static void SaveOptionExtension()
        {
            SerializationManager.SaveObjectToFile(OptionExtension, FileManager.OptionExtensionFileName);
        }

        public static void SaveOptionsEncryption()
        {
            SerializationManager.SaveObjectToFile(OptionEncryption, FileManager.OptionEncryptionFileName);
        }

        public static void SaveOptionsSensitive()
        {
            SerializationManager.SaveObjectToFile(OptionSensitive, FileManager.OptionSensitiveFileName);
        }

        /// <summary>
        /// Keeps a copy of the current option file beside it, replacing the previous copy.
        /// </summary>
        public static void BackupCurrentOptionFileName()
        {
            if (File.Exists(FileManager.OptionFileName))
            {
                File.Copy(FileManager.OptionFileName, FileManager.BackupOptionFileName, true);
            }
        }

        /// <summary>
        /// Tells whether the default option file asks for its configuration to be used.
        /// </summary>
        public static bool CheckDefaultFileForUseNewConfigurationValue()
        {
            if (!File.Exists(FileManager.DefaultOptionFileName))
            {
                return false;
            }

            return SerializationManager.LoadObjectFromFile<Option>(FileManager.DefaultOptionFileName).UseNewConfiguration;
        }

        public static void ClearLocalLicenseToken()
        {
            OptionSensitive.LocalLicenseToken = string.Empty;
            SaveOptionsSensitive();
        }

        public static void SetDataSourceToDefault(Guid datasourceID)
        {
            Options.DefaultDataSourceID = datasourceID;
        }

        private static T LoadGroup<T>(string fileName) where T : new()
        {
            return File.Exists(fileName) ? SerializationManager.LoadObjectFromFile<T>(fileName) : new T();
        }
    }
}
