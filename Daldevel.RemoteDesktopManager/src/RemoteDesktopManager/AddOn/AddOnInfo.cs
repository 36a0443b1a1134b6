/*
 * Holds the descriptive metadata of one add-on in a form that XmlSerializer can read and write and
 * that data binding can observe. Each persisted property is backed by a private field, and its
 * setter stores the value and then calls NotifyPropertyChanged with the property's own name.
 * DefaultValue attributes let the serializer omit values equal to the default, and the constructor
 * sets the fields to those same defaults so omitted elements read back correctly. XmlIgnore
 * properties carry runtime-only state such as images, status and the installed version. The nested
 * enums give the add-on's status, type and version status.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace RemoteDesktopManager.AddOn
{
    /// <summary>
    /// Renaming is excluded because property names serve as XML element names and as
    /// PropertyChanged keys.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class AddOnInfo : INotifyPropertyChanged, ISvgNameAndImagePaletteType
    {
        /// <summary>
        /// Starts as Guid.Empty until assigned. AddOnID has no DefaultValue, so it is always
        /// written.
        /// </summary>
        private Guid addOnID;
        private string applicationTag = null;
        private string author = null;
        private string authorEmail = null;
        /// <summary>
        /// The two nullable flags are read through "?? false". The constructor replaces the null
        /// initializers with the DefaultValue of each property.
        /// </summary>
        private bool? autoInstall = null;
        private string binairiesUrl = null;
        private string changeHistory = null;
        private string description = null;
        private string fileName = null;
        private bool? isEnterpriseOnly = null;
        private string languageID = null;
        private string lastVersion = null;
        /// <summary>
        /// Defaults to DateTime.MinValue until a date is assigned.
        /// </summary>
        private DateTime lastVersionDate;
        private string lastVersionDescription = null;
        private string name = null;
        private Guid ownerID;
        private string sourcesUrl = null;
        private string supportUrl = null;
        /// <summary>
        /// Defaults to AddOnType.Unknown, the enum's zero member, which makes ImagePaletteType
        /// return Icons48.
        /// </summary>
        private AddOnType type;
        private AddOnVersionStatus versionStatus;
        private string webSiteUrl = null;

        /// <summary>
        /// Strings start out at their DefaultValue instead of null ("" for all but LanguageID), so
        /// that they are omitted from the XML.
        /// </summary>
        public AddOnInfo()
        {
            this.binairiesUrl = string.Empty;
            this.author = string.Empty;
            // True matches DefaultValue(true) on AutoInstall, so an add-on whose XML omits that
            // element still reads back as true.
            this.autoInstall = true;
            this.isEnterpriseOnly = false;
            this.applicationTag = string.Empty;
            this.authorEmail = string.Empty;
            this.supportUrl = string.Empty;
            this.description = string.Empty;
            this.fileName = string.Empty;
            this.lastVersion = string.Empty;
            this.lastVersionDescription = string.Empty;
            this.changeHistory = string.Empty;
            // LanguageID starts out as its DefaultValue "EN", so an omitted "EN" reads back as "EN".
            this.languageID = "EN";
            // InstalledVersion is XmlIgnore, so this empty string is only the starting runtime
            // value and is never read from XML.
            this.InstalledVersion = string.Empty;
            this.name = string.Empty;
            this.sourcesUrl = string.Empty;
            this.webSiteUrl = string.Empty;
        }

        /// <summary>
        /// Raised with the literal property name passed by each setter, so bindings depend on those
        /// strings matching the property names.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public Guid AddOnID
        {
            get
            {
                return this.addOnID;
            }
            set
            {
                this.addOnID = value;
                this.NotifyPropertyChanged("AddOnID");
            }
        }

        [DefaultValue("")]
        public string ApplicationTag
        {
            get
            {
                return this.applicationTag;
            }
            set
            {
                this.applicationTag = value;
                this.NotifyPropertyChanged("ApplicationTag");
            }
        }

        [DefaultValue("")]
        public string Author
        {
            get
            {
                return this.author;
            }
            set
            {
                this.author = value;
                this.NotifyPropertyChanged("Author");
            }
        }

        [DefaultValue("")]
        public string AuthorEmail
        {
            get
            {
                return this.authorEmail;
            }
            set
            {
                this.authorEmail = value;
                this.NotifyPropertyChanged("AuthorEmail");
            }
        }

        /// <summary>
        /// The serializer skips the element when the value is true. After a load, a missing element
        /// therefore leaves the constructor's true in place.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoInstall
        {
            get
            {
                return this.autoInstall ?? false;
            }
            set
            {
                this.autoInstall = value;
                this.NotifyPropertyChanged("AutoInstall");
            }
        }

        [DefaultValue("")]
        public string BinairiesUrl
        {
            get
            {
                return this.binairiesUrl;
            }
            set
            {
                this.binairiesUrl = value;
                this.NotifyPropertyChanged("BinairiesUrl");
            }
        }

        [DefaultValue("")]
        public string ChangeHistory
        {
            get
            {
                return this.changeHistory;
            }
            set
            {
                this.changeHistory = value;
                this.NotifyPropertyChanged("ChangeHistory");
            }
        }

        [DefaultValue("")]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
                this.NotifyPropertyChanged("Description");
            }
        }

        [DefaultValue("")]
        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
                this.NotifyPropertyChanged("FileName");
            }
        }

        [XmlIgnore]
        public ImagePaletteType ImagePaletteType
        {
            get
            {
                // VPN add-ons use the Icons51 palette. Every other type uses Icons48.
                return this.Type == AddOnType.VpnAddOn ? ImagePaletteType.Icons51 : ImagePaletteType.Icons48;
            }
        }

        /// <summary>
        /// A plain auto-property, so assigning it raises no PropertyChanged.
        /// </summary>
        [XmlIgnore]
        public string InstalledVersion { get; set; }

        /// <summary>
        /// Works like AutoInstall with a default of false. A false value is omitted on save, and a
        /// missing element keeps the constructor's false.
        /// </summary>
        [DefaultValue(false)]
        public bool IsEnterpriseOnly
        {
            get
            {
                return this.isEnterpriseOnly ?? false;
            }
            set
            {
                this.isEnterpriseOnly = value;
                this.NotifyPropertyChanged("IsEnterpriseOnly");
            }
        }

        [DefaultValue("EN")]
        public string LanguageID
        {
            get
            {
                return this.languageID;
            }
            set
            {
                this.languageID = value;
                this.NotifyPropertyChanged("LanguageID");
            }
        }

        [DefaultValue("")]
        public string LastVersion
        {
            get
            {
                return this.lastVersion;
            }
            set
            {
                this.lastVersion = value;
                this.NotifyPropertyChanged("LastVersion");
            }
        }

        /// <summary>
        /// This property has no DefaultValue and raises no change notification, unlike its
        /// neighbours.
        /// </summary>
        public bool IsIntegrated { get; set; }
        
        /// <summary>
        /// No DefaultValue, so the date is always written, including DateTime.MinValue on an add-on
        /// that never had a date set.
        /// </summary>
        public DateTime LastVersionDate
        {
            get
            {
                return this.lastVersionDate;
            }
            set
            {
                this.lastVersionDate = value;
                this.NotifyPropertyChanged("LastVersionDate");
            }
        }

        /// <summary>
        /// Read-only and formatted with the current culture's short date pattern, so the text
        /// differs between locales. Setting LastVersionDate notifies only "LastVersionDate", not
        /// this property.
        /// </summary>
        [XmlIgnore]
        public string LastVersionDateStr
        {
            get
            {
                return this.lastVersionDate.ToShortDateString();
            }
        }

        [DefaultValue("")]
        public string LastVersionDescription
        {
            get
            {
                return this.lastVersionDescription;
            }
            set
            {
                this.lastVersionDescription = value;
                this.NotifyPropertyChanged("LastVersionDescription");
            }
        }

        [DefaultValue("")]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Runtime-only image, not serialized and not change-notified.
        /// </summary>
        [XmlIgnore]
        public Image NewImage { get; set; }

        /// <summary>
        /// OwnerID is ignored by XML serialization, so it is never saved or loaded.
        /// </summary>
        [XmlIgnore]
        public Guid OwnerID
        {
            get
            {
                return this.ownerID;
            }
            set
            {
                this.ownerID = value;
                this.NotifyPropertyChanged("OwnerID");
            }
        }

        [DefaultValue("")]
        public string SourcesUrl
        {
            get
            {
                return this.sourcesUrl;
            }
            set
            {
                this.sourcesUrl = value;
                this.NotifyPropertyChanged("SourcesUrl");
            }
        }

        /// <summary>
        /// Runtime-only status. Changing it raises no PropertyChanged, so bound views need another
        /// refresh path.
        /// </summary>
        [XmlIgnore]
        public AddOnStatus Status { get; set; }

        /// <summary>
        /// Getter-only, so XmlSerializer does not write it. It yields an empty string for every
        /// add-on regardless of Status.
        /// </summary>
        public string StatusDescription
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Runtime-only image like NewImage, with no change notification.
        /// </summary>
        [XmlIgnore]
        public Image StatusImage { get; set; }

        [DefaultValue("")]
        public string SupportUrl
        {
            get
            {
                return this.supportUrl;
            }
            set
            {
                this.supportUrl = value;
                this.NotifyPropertyChanged("SupportUrl");
            }
        }

        [XmlIgnore]
        public string SvgName { get; set; }

        /// <summary>
        /// Getter-only, so it is not serialized. It is recomputed from Name on each read.
        /// </summary>
        public string TrackPageView
        {
            // Derives a file name from the name. For example, " My Tool " becomes "My_Tool.zip".
            // It throws if Name is null.
            get { return this.Name.Trim().Replace(" ", "_") + ".zip"; }
        }

        /// <summary>
        /// ImagePaletteType is derived from this value, but the setter notifies only "Type", so
        /// listeners of ImagePaletteType must react to "Type".
        /// </summary>
        public AddOnType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
                this.NotifyPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Getter-only and constant empty, like StatusDescription, and it does not depend on Type.
        /// </summary>
        public string TypeDescription
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Defaults to AddOnVersionStatus.Default, the enum's zero member.
        /// </summary>
        public AddOnVersionStatus VersionStatus
        {
            get
            {
                return this.versionStatus;
            }
            set
            {
                this.versionStatus = value;
                this.NotifyPropertyChanged("VersionStatus");
            }
        }

        [DefaultValue("")]
        public string WebSiteUrl
        {
            get
            {
                return this.webSiteUrl;
            }
            set
            {
                this.webSiteUrl = value;
                this.NotifyPropertyChanged("WebSiteUrl");
            }
        }

        /// <summary>
        /// Every notifying setter passes its property name as a string literal. Renaming a property
        /// without also changing that string breaks bindings that listen for it.
        /// </summary>
        protected void NotifyPropertyChanged(string property)
        {
            // The check guards against raising the event when there are no subscribers.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Unknown is the zero member and so the default for any uninitialized AddOnStatus value.
        /// </summary>
        public enum AddOnStatus
        {
            Unknown,
            Available,
            Installed,
            Outdated,
            Uninstalled
        }

        /// <summary>
        /// XmlSerializer writes these members by name, so renaming one changes how a saved Type is
        /// read back. Unknown must stay first to remain the default.
        /// </summary>
        public enum AddOnType
        {
            Unknown,
            SessionAddOn,
            VpnAddOn,
            ImportAddOn,
            SessionToolAddOn,
            ApplicationToolAddOn,
            DatasourceAddOn,
            DataEntryAddOn,
            CustomAddOn,
            LanguageAddOn
        }

        /// <summary>
        /// Serialized by name like AddOnType. Default is the zero member that a new AddOnInfo
        /// starts with.
        /// </summary>
        public enum AddOnVersionStatus
        {
            Default,
            New,
            Updated
        }
    }
}
