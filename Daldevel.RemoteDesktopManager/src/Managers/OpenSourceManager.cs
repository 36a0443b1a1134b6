/*
 * Builds a fixed catalogue of third-party components, once per process, and exposes it as an array
 * of OpenSourceLicense entries. Each entry holds a license display name, a license file name, web
 * pages and usage notes. The static constructor calls Initialize, which assembles the entries in a
 * set order and turns the list into the array behind OpenSourceLicenses. Some entries carry a
 * written-in version or none, but most read it at that moment from the version resource of a DLL
 * beside the entry assembly, through GetVersionFromFileName. A missing or unreadable DLL yields an
 * empty version instead of an error, so one absent component does not stop the catalogue from
 * being built.
 */
using Daldevel.RemoteDesktopManager.Business;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Holds no instance state: the only shared state is the OpenSourceLicenses array, which is
    /// filled once during type initialization and never reassigned elsewhere in this class.
    /// </summary>
    public static class OpenSourceManager
    {
        /// <summary>
        /// The runtime runs this constructor once, before the first access to any static member, so
        /// OpenSourceLicenses is already populated when a caller first reads it. All the file
        /// lookups in Initialize therefore happen during that first access, on whichever thread
        /// makes it.
        /// </summary>
        static OpenSourceManager()
        {
            Initialize();
        }

        /// <summary>
        /// The setter is private and only Initialize assigns it, so every read returns the same
        /// array instance. Its order is the order of the initializer list in Initialize, from
        /// FreeRDP through Tabalonia.
        /// </summary>
        public static OpenSourceLicense[] OpenSourceLicenses { get; private set; }


        /// <summary>
        /// Constants without the _LICENSE suffix are display names stored in LicenseName, and those
        /// with it are license file names stored in LicenseFileName. Several entries share one
        /// constant, so changing a value changes every entry that uses it.
        /// </summary>
        private const string APACHE_20 = "Apache License v2.0";
        private const string APACHE_20_LICENSE = "Apache-2.0.txt";

        /// <summary>
        /// Holds the same value as APACHE_20_LICENSE, so the AWS entry resolves to the same file as
        /// the other Apache entries. Renaming that file means updating both constants.
        /// </summary>
        private const string AWS_LICENSE = "Apache-2.0.txt";

        private const string BOUNCY_CASTLE_LICENSE = "Bouncy Castle.htm";

        private const string BSD_3_CLAUSE = "BSD 3-Clause License";

        private const string CPOL = "Code Project Open License 1.02 (CPOL)";

        private const string DIFFPLEX_LICENSE = "DiffPlex - License.txt";

        /// <summary>
        /// Holds the same value as MIT_LICENSE, so the Dropbox entry resolves to the shared MIT
        /// text file.
        /// </summary>
        private const string DROPBOX_API_LICENSE = "MIT.txt";

        private const string ECLIPSE_10 = "Eclipse Public License v1.0";

        private const string FREERDP_LICENSE = "FreeRDP - License.txt";

        private const string GOOGLE_PROTOBUF = "Google Protocol Buffers License";
        private const string GOOGLE_PROTOBUF_LICENSE = "Google Protocol Buffers - License.txt";

        /// <summary>
        /// Used only as the license display name of the SQLite entry.
        /// </summary>
        private const string HWACI = "Hwaci";

        /// <summary>
        /// Used by the Itenso entry, whose LicenseName is the CPOL display name.
        /// </summary>
        private const string ITENSO_LICENSE = "CPOL.htm";

        private const string JSON_NET_LICENSE = "Json.NET - License.txt";
        
        private const string KEEPERSDK_LICENSE = "KeeperSdk - License.txt";
        /// <summary>
        /// Shared by both Konscious entries, Argon2 and Blake2, which point at the same file.
        /// </summary>
        private const string KONSCIOUS_SECURITY_CRYPTOGRAPHY_LICENSE = "KonsciousSecurityCryptography - License.txt";

        private const string MIT = "MIT License";
        /// <summary>
        /// Used only by the Mono entry.
        /// </summary>
        private const string MIT_LGPLV2_GPLV2 = "MIT, LGPLv2 and GPLv2 License";
        /// <summary>
        /// Shared license file for the MIT entries that have no file of their own: Html Agility
        /// Pack, IdentityModel, ADAL.NET, websocket-sharp, Svg.Skia, Avalonia and Tabalonia.
        /// Through DROPBOX_API_LICENSE it also serves the Dropbox entry.
        /// </summary>
        private const string MIT_LICENSE = "MIT.txt";
        /// <summary>
        /// Used only by the Bouncy Castle entry.
        /// </summary>
        private const string MIT_X11 = "MIT/X11 License";

        private const string MM_TAB_BAR_LICENSE = "MMTabBarView - License.htm";
        private const string MONO_LICENSE = "Mono - License.txt";

        private const string MPL_20 = "Mozilla Public License 2.0 (MPL 2.0)";
        /// <summary>
        /// Used only by the OpenMCDF entry, paired with the MPL_20 display name.
        /// </summary>
        private const string MPL_20_LICENSE = "MPL-2.0.txt";

        private const string ONEDRIVE_API_LICENSE = "OneDriveAPI - License.txt";

        private const string OTP_SHARP_LICENSE = "OTPSharp - License.txt";

        private const string PASSWORD_MANAGER_ACCESS_LICENSE = "PasswordManagerAccess - License.txt";

        private const string REST_SHARP_LICENSE = "RestSharp - License.txt";

        private const string SPARKLE_LICENSE = "Sparkle - License.txt";
        /// <summary>
        /// Unlike the other _LICENSE constants, this one holds a web address rather than a file
        /// name, and the SQLite entry stores it in LicenseFileName. Whatever reads that property
        /// gets an address for this one entry.
        /// </summary>
        private const string SQLITE_LICENSE = "https://www.hwaci.com/sw/sqlite/copyright.html";

        private const string VPNSTATUS_LICENSE = "VPNStatus - License.txt";

        /// <summary>
        /// Returns a component DLL's file version as text. It returns an empty string when the name
        /// is empty, the file is absent, the file has no version string, or reading it throws, and
        /// it never returns null. With onlyShowMajorAndMinorNumbers set, it trims the result to the
        /// first two numeric parts.
        /// </summary>
        private static string GetVersionFromFileName(string fileName, bool onlyShowMajorAndMinorNumbers = false)
        {
            // Null and empty names both return here, before any path work, so no file-system
            // access happens for them.
            if (string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }

            // A bare file name is resolved against the entry assembly's folder, not the current
            // working directory, so the lookup does not depend on where the process was started.
            // If there is no entry assembly, or its Location is empty, Path.GetDirectoryName returns
            // null, which is taken as an empty folder, leaving the name relative to the working
            // directory.
            if (!Path.IsPathRooted(fileName))
            {
                fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty, fileName);
            }

            // Checking existence first keeps the usual missing-DLL case out of the exception path.
            // File.Exists returns false instead of throwing for bad or inaccessible paths.
            if (!File.Exists(fileName))
            {
                return string.Empty;
            }

            // The try covers reading the version resource, which can still fail for a file that
            // exists, for example one removed between the check and the read. Any such exception
            // becomes an empty version.
            try
            {
                // Reads the version resource embedded in the file. A file without one gives an
                // object whose FileVersion is null or empty.
                var fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName);

                // This test runs before the option is looked at. So a file with no version string
                // returns empty even when only major and minor parts were requested, rather than
                // "0.0".
                if (string.IsNullOrEmpty(fvi.FileVersion))
                {
                    return string.Empty;
                }

                // Only the AWS entry passes true; every other call uses the default of false.
                if (onlyShowMajorAndMinorNumbers)
                {
                    // Joins the two integer parts with a dot, so major 3 and minor 7 give "3.7".
                    // The build and revision parts are dropped.
                    return string.Join(".", fvi.FileMajorPart, fvi.FileMinorPart);
                }
                else
                {
                    // Returns FileVersion exactly as stored in the resource. That text can differ
                    // in form from the numeric parts, so entries using this branch show whatever
                    // string the DLL declares.
                    return fvi.FileVersion;
                }
            }
            catch (Exception)
            {
                // A read failure here is reported as "no version", so one unreadable DLL cannot
                // abort type initialization for the whole catalogue.
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds every entry in one collection initializer and stores the result; it is called
        /// only from the static constructor. Entries with a written-in Version or string.Empty skip
        /// the file lookup. Each of the others performs one lookup relative to the entry assembly's
        /// folder.
        /// </summary>
        private static void Initialize()
        {
            // A List is filled through the initializer and copied with List.ToArray, so the
            // exposed array is a separate object and no reference to the list is kept. To add a
            // component, append another OpenSourceLicense block. Properties not set in a block,
            // such as DownloadLink on most entries, keep the type's defaults.
            OpenSourceLicenses = new List<OpenSourceLicense>
            {
                new OpenSourceLicense
                {
                    // The first five entries carry a written-in version or string.Empty and no
                    // Usages, so their values do not depend on files on disk. From OpenMCDF on,
                    // most versions come from GetVersionFromFileName; OTP Sharp is the exception,
                    // with an empty version.
                    Name = "FreeRDP",
                    Version = string.Empty,
                    LicenseName = APACHE_20,
                    Website = "https://www.freerdp.com/",
                    SourceLink = "https://github.com/FreeRDP/FreeRDP",
                    LicenseFileName = FREERDP_LICENSE,
                },
                new OpenSourceLicense
                {
                    Name = "Mono",
                    Version = "6.12",
                    LicenseName = MIT_LGPLV2_GPLV2,
                    Website = "https://www.mono-project.com/",
                    SourceLink = "https://github.com/mono/mono",
                    LicenseFileName = MONO_LICENSE,
                },
                new OpenSourceLicense
                {
                    Name = "MMTabBarView",
                    Version = string.Empty,
                    LicenseName = BSD_3_CLAUSE,
                    Website = "https://mimo42.github.io/MMTabBarView/",
                    SourceLink = "https://github.com/MiMo42/MMTabBarView",
                    LicenseFileName = MM_TAB_BAR_LICENSE,
                },
                new OpenSourceLicense
                {
                    Name = "Sparkle",
                    Version = "1.27",
                    LicenseName = MIT,
                    Website = "https://sparkle-project.org",
                    SourceLink = "https://github.com/sparkle-project/Sparkle",
                    LicenseFileName = SPARKLE_LICENSE,
                },
                new OpenSourceLicense
                {
                    Name = "VPNStatus",
                    Version = string.Empty,
                    LicenseName = MIT,
                    Website = "https://github.com/Timac/VPNStatus",
                    SourceLink = "https://github.com/Timac/VPNStatus",
                    LicenseFileName = VPNSTATUS_LICENSE,
                },

                new OpenSourceLicense
                {
                    Name = "OpenMCDF",
                    Version = GetVersionFromFileName("OpenMcdf.dll"),
                    LicenseName = MPL_20,
                    Website = "https://openmcdf.sourceforge.net/",
                    DownloadLink = "https://www.nuget.org/packages/OpenMcdf/",
                    SourceLink = "https://sourceforge.net/projects/openmcdf/",
                    LicenseFileName = MPL_20_LICENSE,
                    Usages = "Offline / Cache",
                },

                new OpenSourceLicense
                {
                    Name = "Amazon Web Services SDK",
                    Version = GetVersionFromFileName("AWSSDK.Core.dll", true),
                    LicenseName = APACHE_20,
                    Website = "https://aws.amazon.com/sdkfornet",
                    SourceLink = "https://github.com/aws/aws-sdk-net",
                    LicenseFileName = AWS_LICENSE,
                    Usages = "AWS Explorer / data source / Sticky Password",
                },

                new OpenSourceLicense
                {
                    Name = "Bouncy Castle Crypto",
                    Version = GetVersionFromFileName("BouncyCastle.Crypto.dll"),
                    LicenseName = MIT_X11,
                    Website = "https://www.bouncycastle.org/",
                    SourceLink = "https://github.com/bcgit/bc-csharp",
                    LicenseFileName = BOUNCY_CASTLE_LICENSE,
                    Usages = "Bitcoin / Box.Net / Native messaging"
                },

                new OpenSourceLicense
                {
                    Name = "Diffplex",
                    Version = GetVersionFromFileName("DiffPlex.dll"),
                    LicenseName = APACHE_20,
                    Website = "https://github.com/mmanela/diffplex",
                    SourceLink = "https://github.com/mmanela/diffplex",
                    LicenseFileName = DIFFPLEX_LICENSE,
                    Usages = "Compare Xml",
                },

                new OpenSourceLicense
                {
                    Name = "Itenso",
                    Version = GetVersionFromFileName("Itenso.Rtf.Parser.dll"),
                    LicenseName = CPOL,
                    Website = "https://www.codeproject.com/Articles/27431/Writing-Your-Own-RTF-Converter",
                    SourceLink = "https://github.com/Shereef/RTF-to-HTML-Converter-Class-Library-DLL",
                    LicenseFileName = ITENSO_LICENSE,
                    Usages = "Rtf converter"
                },

                new OpenSourceLicense
                {
                    Name = "JSON.Net",
                    Version = GetVersionFromFileName("Newtonsoft.Json.dll"),
                    LicenseName = MIT,
                    Website = "https://www.newtonsoft.com/json",
                    SourceLink = "https://github.com/JamesNK/Newtonsoft.Json",
                    LicenseFileName = JSON_NET_LICENSE,
                    Usages = "Chrome Remote Desktop / 1Password / TeamPass / TrueKey / Native messaging"
                },

                new OpenSourceLicense
                {
                    Name = "RestSharp",
                    Version = GetVersionFromFileName("RestSharp.dll"),
                    LicenseName = APACHE_20,
                    Website = "https://restsharp.org/",
                    SourceLink = "https://github.com/restsharp/RestSharp",
                    LicenseFileName = REST_SHARP_LICENSE,
                    Usages = "Sticky Password / Twilio",
                },

                new OpenSourceLicense
                {
                    Name = "SQLite .NET",
                    LicenseName = HWACI,
                    Version = GetVersionFromFileName("System.Data.SQLite.dll"),
                    Website = "https://www.sqlite.org/",
                    SourceLink = "https://system.data.sqlite.org/index.html/dir?ci=trunk",
                    LicenseFileName = SQLITE_LICENSE,
                    Usages = "Data source"
                },

                new OpenSourceLicense
                {
                    Name = "OneDrive API",
                    Version = GetVersionFromFileName("KoenZomers.OneDrive.Api.dll"),
                    LicenseName = ECLIPSE_10,
                    Website = "https://github.com/KoenZomers/OneDriveAPI",
                    SourceLink = "https://downloads.example/opensource/onedriveapi.zip",
                    LicenseFileName = ONEDRIVE_API_LICENSE,
                    Usages = "One Drive explorer / data source",
                },

                new OpenSourceLicense
                {
                    Name = "OTP Sharp",
                    Version = string.Empty,
                    LicenseName = MIT,
                    Website = "https://bitbucket.org/devinmartin/otp-sharp/wiki/Home",
                    SourceLink = "https://bitbucket.org/devinmartin/otp-sharp/src",
                    LicenseFileName = OTP_SHARP_LICENSE,
                    Usages = "2FA",
                },

                new OpenSourceLicense
                {
                    Name = "Dropbox.NET",
                    Version = GetVersionFromFileName("Dropbox.Api.dll"),
                    LicenseName = MIT,
                    Website = "https://www.dropbox.com/developers/documentation/dotnet",
                    SourceLink = "https://github.com/dropbox/dropbox-sdk-dotnet",
                    LicenseFileName = DROPBOX_API_LICENSE,
                    Usages = "DropBox explorer / data source",
                },

                new OpenSourceLicense
                {
                    Name = "Html Agility Pack",
                    Version = GetVersionFromFileName("HtmlAgilityPack.dll"),
                    LicenseName = MIT,
                    Website = "https://html-agility-pack.net/",
                    SourceLink = "https://github.com/zzzprojects/html-agility-pack",
                    LicenseFileName = MIT_LICENSE,
                    Usages = "Favicon / Password Manager",
                },

                new OpenSourceLicense
                {
                    Name = "IdentityModel extensions for .Net",
                    Version = GetVersionFromFileName("Microsoft.IdentityModel.Tokens.dll"),
                    LicenseName = MIT,
                    Website = "https://www.nuget.org/packages/Microsoft.IdentityModel.Tokens/",
                    SourceLink = "https://github.com/AzureAD/azure-activedirectory-identitymodel-extensions-for-dotnet",
                    LicenseFileName = MIT_LICENSE,
                    Usages = "Lucid",
                },

                new OpenSourceLicense
                {
                    Name = "ADAL.NET",
                    Version = GetVersionFromFileName("Microsoft.IdentityModel.Clients.ActiveDirectory.dll"),
                    LicenseName = MIT,
                    Website = "https://www.nuget.org/packages/Microsoft.IdentityModel.Clients.ActiveDirectory/",
                    SourceLink = "https://github.com/AzureAD/azure-activedirectory-library-for-dotnet",
                    LicenseFileName = MIT_LICENSE,
                    Usages = "Lucid (?), SQL Server (?)",
                },

                new OpenSourceLicense
                {
                    Name = "websocket-sharp",
                    Version = GetVersionFromFileName("websocket-sharp.dll"),
                    LicenseName = MIT,
                    Website = "https://sta.github.io/websocket-sharp/",
                    SourceLink = "https://github.com/sta/websocket-sharp",
                    LicenseFileName = MIT_LICENSE,
                    Usages = "vmware",
                },

                new OpenSourceLicense
                {
                    Name = "OidcClient2",
                    Version = GetVersionFromFileName("IdentityModel.OidcClient.dll"),
                    LicenseName = APACHE_20,
                    Website = "https://github.com/IdentityModel/IdentityModel.OidcClient2",
                    SourceLink = "https://github.com/IdentityModel/IdentityModel.OidcClient2",
                    LicenseFileName = APACHE_20_LICENSE,
                    Usages = "Lucid",
                },

                new OpenSourceLicense
                {
                    Name = "KeeperSdk",
                    Version = GetVersionFromFileName("KeeperSdk.dll"),
                    LicenseName = MIT,
                    Website = "https://github.com/Keeper-Security/Commander",
                    SourceLink = "https://github.com/Keeper-Security/Commander",
                    LicenseFileName = KEEPERSDK_LICENSE,
                    Usages = "Keeper",
                },

                new OpenSourceLicense
                {
                    Name = "Google Protocol Buffers",
                    Version = GetVersionFromFileName("Google.Protobuf.dll"),
                    LicenseName = GOOGLE_PROTOBUF,
                    Website = "https://github.com/protocolbuffers/protobuf",
                    SourceLink = "https://github.com/protocolbuffers/protobuf",
                    LicenseFileName = GOOGLE_PROTOBUF_LICENSE,
                    Usages = "Keeper",
                },

                new OpenSourceLicense
                {
                    Name = "Konscious.Security.Cryptography.Argon2",
                    Version = GetVersionFromFileName("Konscious.Security.Cryptography.Argon2.dll"),
                    LicenseName = MIT,
                    Website = "https://www.nuget.org/packages/Konscious.Security.Cryptography.Argon2/",
                    SourceLink = "https://github.com/kmaragon/Konscious.Security.Cryptography",
                    LicenseFileName = KONSCIOUS_SECURITY_CRYPTOGRAPHY_LICENSE,
                    Usages = "PasswordManagerAccess",
                },

                new OpenSourceLicense
                {
                    Name = "Konscious.Security.Cryptography.Blake2",
                    Version = GetVersionFromFileName("Konscious.Security.Cryptography.Blake2.dll"),
                    LicenseName = MIT,
                    Website = "https://www.nuget.org/packages/Konscious.Security.Cryptography.Blake2/",
                    SourceLink = "https://github.com/kmaragon/Konscious.Security.Cryptography",
                    LicenseFileName = KONSCIOUS_SECURITY_CRYPTOGRAPHY_LICENSE,
                    Usages = "PasswordManagerAccess",
                },

                new OpenSourceLicense
                {
                    Name = "PasswordManagerAccess",
                    Version = GetVersionFromFileName("PasswordManagerAccess.dll"),
                    LicenseName = MIT,
                    Website = "https://www.nuget.org/packages/PasswordManagerAccess/6.0.0",
                    SourceLink = "https://github.com/detunized/password-manager-access",
                    LicenseFileName = PASSWORD_MANAGER_ACCESS_LICENSE,
                    Usages = "Dashlane, Bitwarden, 1Password, Roboform",
                },

                new OpenSourceLicense
                {
                    Name = "Google Apis",
                    Version = GetVersionFromFileName("Google.Apis.dll"),
                    LicenseName = APACHE_20,
                    Website = "https://www.nuget.org/packages/Google.Apis",
                    SourceLink = "https://github.com/googleapis/google-api-dotnet-client",
                    LicenseFileName = APACHE_20_LICENSE,
                    Usages = "Google Drive datasource, Google Drive entry",
                },

                new OpenSourceLicense
                {
                    Name = "Svg.Skia",
                    Version = GetVersionFromFileName("Svg.Skia.dll"),
                    LicenseName = MIT,
                    LicenseFileName = MIT_LICENSE,
                    Website = "https://www.nuget.org/packages/Svg.Skia",
                    SourceLink = "https://github.com/wieslawsoltes/Svg.Skia",
                    Usages = "Images management",
                },

                new OpenSourceLicense
                {
                    Name = "OpenSearch.Client",
                    Version = GetVersionFromFileName("OpenSearch.Client.dll"),
                    LicenseName = APACHE_20,
                    LicenseFileName = APACHE_20_LICENSE,
                    Website = "https://www.nuget.org/packages/OpenSearch.Client",
                    SourceLink = "https://github.com/opensearch-project/opensearch-net",
                    Usages = "Telemetry",
                },

                new OpenSourceLicense
                {
                    Name = "Avalonia",
                    Version = GetVersionFromFileName("Avalonia.dll"),
                    LicenseName = MIT,
                    LicenseFileName = MIT_LICENSE,
                    Website = "https://avaloniaui.net",
                    SourceLink = "https://github.com/AvaloniaUI/Avalonia",
                    Usages = "User Interface",
                },
                
                new OpenSourceLicense
                {
                    Name = "Tabalonia",
                    Version = GetVersionFromFileName("Tabalonia.dll"),
                    LicenseName = MIT,
                    LicenseFileName = MIT_LICENSE,
                    Website = "https://github.com/egorozh/Tabalonia",
                    SourceLink = "https://github.com/egorozh/Tabalonia",
                    Usages = "Tabbed User Interface",
                }
            }.ToArray();
        }
    }
}
