/*
 * Holds one project's record as an object that WPF bindings can watch: its ids, URL, account and
 * firm text fields, site-count limits and counters, audit dates and user ids, and a link to a
 * ProjectGroup. Every property keeps its value in a private field, and each setter first compares
 * the incoming value with the stored one. Only a real change writes the field and then calls
 * RaisePropertyChanged with the property's name, which fires PropertyChanged to every subscriber.
 * Getters have no side effects, no setter touches any other property, and assigning the value
 * already held does nothing.
 */
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Subscribers to PropertyChanged, such as WPF bindings, hear about a property only after its
    /// field already holds the new value, so a handler that reads the property back sees the update
    /// rather than the old value.
    /// </summary>
    public class Project : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns Url unchanged, so a list or combo box that shows this object without a data
        /// template displays its URL; while Url has never been set, this returns null.
        /// </summary>
        public override string ToString()
        {
            return Url;
        }

        /// <summary>
        /// Invokes PropertyChanged with this object as sender. CallerMemberName would fill in the
        /// calling property's name if no argument were given, but every setter here passes its name
        /// as a string literal, so renaming a property also means changing that literal, or
        /// bindings on the new name stop refreshing.
        /// </summary>
        public void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starting from an empty delegate means the event always has at least one handler, so
        /// RaisePropertyChanged can invoke it without a null check, even before any listener
        /// subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Defaults to 0 until assigned; because the setter skips equal values, assigning 0 to a
        /// new object raises no event.
        /// </summary>
        private long _projectId;
        public long ProjectId
        {
            get
            {
                return this._projectId;
            }
            set
            {
                // Returning before the assignment means an unchanged value raises nothing: setting
                // 5 when the field already holds 5 leaves listeners untouched, while setting 6
                // stores 6 and then notifies with the name ProjectId.
                if (this._projectId == value)
                {
                    return;
                }
                this._projectId = value;
                // The notification follows the assignment on purpose; swapping these two lines
                // would let handlers read the old value when they query the property during the
                // event.
                RaisePropertyChanged("ProjectId");
            }
        }

        private long _projectGroupId;
        public long ProjectGroupId
        {
            get
            {
                return this._projectGroupId;
            }
            set
            {
                if (this._projectGroupId == value)
                {
                    return;
                }
                this._projectGroupId = value;
                RaisePropertyChanged("ProjectGroupId");
            }
        }

        private string _url;
        /// <summary>
        /// Url accepts any string, including null or empty; nothing checks its format before it is
        /// stored and announced, and ToString returns whatever is held here.
        /// </summary>
        public string Url
        {
            get
            {
                return this._url;
            }
            set
            {
                // The static string.Equals compares ordinally and case-sensitively and treats two
                // nulls as equal. So changing "a" to "A" notifies, null to null does not, and null
                // to an empty string does notify, because those are different values. Every string
                // property below uses the same test.
                if (string.Equals(this._url, value)) {
                    return;
                }
                this._url = value;
                RaisePropertyChanged("Url");
            }
        }

        private System.Nullable<bool> _isValid;
        public System.Nullable<bool> IsValid {
            get
            {
                return this._isValid;
            }
            set
            {
                // Nullable.Equals counts two nulls as equal and a null against any value as
                // different, so IsValid going from null to false notifies even though false is
                // bool's default.
                if (System.Nullable.Equals<bool>(this._isValid, value))
                {
                    return;
                }

                this._isValid = value;
                RaisePropertyChanged("IsValid");
            }
        }

        private System.Nullable<System.DateTime> _createDate;
        public System.Nullable<System.DateTime> CreateDate {
            get
            {
                return this._createDate;
            }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so assigning a value
                // with identical ticks but a different Kind counts as no change, and the
                // previously stored Kind stays in the field.
                if (System.Nullable.Equals<System.DateTime>(this._createDate, value))
                {
                    return;
                }

                this._createDate = value;
                RaisePropertyChanged("CreateDate");
            }
        }

        private System.Nullable<long> _createUserId;
        public System.Nullable<long> CreateUserId {
            get
            {
                return this._createUserId;
            }
            set
            {
                if (System.Nullable.Equals<long>(this._createUserId, value))
                {
                    return;
                }
                this._createUserId = value;
                RaisePropertyChanged("CreateUserId");
            }
        }

        /// <summary>
        /// ModifyDate and ModifyUserId are not refreshed when other properties change; they move
        /// only when assigned directly, like every other property here.
        /// </summary>
        private System.Nullable<System.DateTime> _modifyDate;
        public System.Nullable<System.DateTime> ModifyDate {
            get
            {
                return this._modifyDate;
            }
            set
            {
                if (System.Nullable.Equals<System.DateTime>(this._modifyDate, value))
                {
                    return;
                }

                this._modifyDate = value;
                RaisePropertyChanged("ModifyDate");
            }
        }

        private System.Nullable<long> _modifyUserId;
        public System.Nullable<long> ModifyUserId {
            get
            {
                return this._modifyUserId;
            }
            set
            {
                if (System.Nullable.Equals<long>(this._modifyUserId, value))
                {
                    return;
                }
                this._modifyUserId = value;
                RaisePropertyChanged("ModifyUserId");
            }
        }

        /// <summary>
        /// Setting DeleteDate or DeleteUserId only stores that value; nothing here clears IsActive
        /// or IsEnabled or otherwise marks the project as removed.
        /// </summary>
        private System.Nullable<System.DateTime> _deleteDate;
        public System.Nullable<System.DateTime> DeleteDate {
            get
            {
                return this._deleteDate;
            }
            set
            {
                if (System.Nullable.Equals<System.DateTime>(this._deleteDate, value))
                {
                    return;
                }

                this._deleteDate = value;
                RaisePropertyChanged("DeleteDate");
            }
        }

        private System.Nullable<long> _deleteUserId;
        public System.Nullable<long> DeleteUserId {
            get
            {
                return this._deleteUserId;
            }
            set
            {
                if (System.Nullable.Equals<long>(this._deleteUserId, value))
                {
                    return;
                }
                this._deleteUserId = value;
                RaisePropertyChanged("DeleteUserId");
            }
        }

        private bool _isEnabled;
        public bool IsEnabled {
            get
            {
                return this._isEnabled;
            }
            set
            {
                if (this._isEnabled == value)
                {
                    return;
                }
                this._isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        private bool _isActive;
        public bool IsActive {
            get
            {
                return this._isActive;
            }
            set
            {
                if (this._isActive == value)
                {
                    return;
                }
                this._isActive = value;
                RaisePropertyChanged("IsActive");
            }
        }

        /// <summary>
        /// This flag is independent of Url: neither setter reads or changes the other, so true here
        /// can sit beside any Url text, with or without a scheme.
        /// </summary>
        private bool _isSecuredUrlProtocol;
        public bool IsSecuredUrlProtocol {
            get
            {
                return this._isSecuredUrlProtocol;
            }
            set
            {
                if (this._isSecuredUrlProtocol == value)
                {
                    return;
                }
                this._isSecuredUrlProtocol = value;
                RaisePropertyChanged("IsSecuredUrlProtocol");
            }
        }

        private string _userName;
        public string UserName {
            get
            {
                return this._userName;
            }
            set
            {
                if (string.Equals(this._userName, value)) {
                    return;
                }
                this._userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        private string _email;
        public string Email {
            get
            {
                return this._email;
            }
            set
            {
                if (string.Equals(this._email, value)) {
                    return;
                }
                this._email = value;
                RaisePropertyChanged("Email");
            }
        }

        private string _login;
        public string Login {
            get
            {
                return this._login;
            }
            set
            {
                if (string.Equals(this._login, value)) {
                    return;
                }
                this._login = value;
                RaisePropertyChanged("Login");
            }
        }

        private string _password;
        public string Password {
            get
            {
                return this._password;
            }
            set
            {
                if (string.Equals(this._password, value)) {
                    return;
                }
                this._password = value;
                RaisePropertyChanged("Password");
            }
        }

        private string _backLinkUrl;
        public string BackLinkUrl {
            get
            {
                return this._backLinkUrl;
            }
            set
            {
                if (string.Equals(this._backLinkUrl, value)) {
                    return;
                }
                this._backLinkUrl = value;
                RaisePropertyChanged("BackLinkUrl");
            }
        }

        private string _keywords;
        public string Keywords {
            get
            {
                return this._keywords;
            }
            set
            {
                if (string.Equals(this._keywords, value)) {
                    return;
                }
                this._keywords = value;
                RaisePropertyChanged("Keywords");
            }
        }

        private string _firmName;
        public string FirmName
        {
            get
            {
                return this._firmName;
            }
            set
            {
                if (string.Equals(this._firmName, value)) {
                    return;
                }
                this._firmName = value;
                RaisePropertyChanged("FirmName");
            }
        }

        /// <summary>
        /// FirmNameDisplay is stored separately from FirmName; setting FirmName does not derive or
        /// update this value, and each raises only its own notification.
        /// </summary>
        private string _firmNameDisplay;
        public string FirmNameDisplay
        {
            get
            {
                return this._firmNameDisplay;
            }
            set
            {
                if (string.Equals(this._firmNameDisplay, value)) {
                    return;
                }
                this._firmNameDisplay = value;
                RaisePropertyChanged("FirmNameDisplay");
            }
        }

        private string _firmPostCode;
        public string FirmPostCode
        {
            get
            {
                return this._firmPostCode;
            }
            set
            {
                if (string.Equals(this._firmPostCode, value)) {
                    return;
                }
                this._firmPostCode = value;
                RaisePropertyChanged("FirmPostCode");
            }
        }

        private string _firmTown;
        public string FirmTown {
            get
            {
                return this._firmTown;
            }
            set
            {
                if (string.Equals(this._firmTown, value)) {
                    return;
                }
                this._firmTown = value;
                RaisePropertyChanged("FirmTown");
            }
        }

        private string _firmStreet;
        public string FirmStreet {
            get
            {
                return this._firmStreet;
            }
            set
            {
                if (string.Equals(this._firmStreet, value)) {
                    return;
                }
                this._firmStreet = value;
                RaisePropertyChanged("FirmStreet");
            }
        }

        private string _firmProvince;
        public string FirmProvince {
            get
            {
                return this._firmProvince;
            }
            set
            {
                if (string.Equals(this._firmProvince, value)) {
                    return;
                }
                this._firmProvince = value;
                RaisePropertyChanged("FirmProvince");
            }
        }

        private string _firmRegistrationNo;
        public string FirmRegistrationNo {
            get
            {
                return this._firmRegistrationNo;
            }
            set
            {
                if (string.Equals(this._firmRegistrationNo, value)) {
                    return;
                }
                this._firmRegistrationNo = value;
                RaisePropertyChanged("FirmRegistrationNo");
            }
        }

        private string _firmTaxNo;
        public string FirmTaxNo {
            get
            {
                return this._firmTaxNo;
            }
            set
            {
                if (string.Equals(this._firmTaxNo, value)){
                    return;
                }

                this._firmTaxNo = value;
                RaisePropertyChanged("FirmTaxNo"); 
            }
        }

        private string _firmTel;
        public string FirmTel {
            get
            {
                return this._firmTel;
            }
            set{
                if (string.Equals(this._firmTel, value))
                {
                    return;
                }
                this._firmTel = value;
                RaisePropertyChanged("FirmTel");
            }
        }

        /// <summary>
        /// No relation among DailySitesAddedLimit, TotalSitesAddedLimit and TodaySitesAddedCount is
        /// enforced here; each setter accepts any long, including negatives, and a count above a
        /// limit is stored as given.
        /// </summary>
        private long _dailySitesAddedLimit;
        public long DailySitesAddedLimit {
            get
            {
                return this._dailySitesAddedLimit;
            }
            set
            {
                if (this._dailySitesAddedLimit == value)
                {
                    return;
                }
                this._dailySitesAddedLimit = value;
                RaisePropertyChanged("DailySitesAddedLimit");
            }
        }

        private long _totalSitesAddedLimit;
        public long TotalSitesAddedLimit {
            get
            {
                return this._totalSitesAddedLimit;
            }
            set
            {
                if (this._totalSitesAddedLimit == value)
                {
                    return;
                }
                this._totalSitesAddedLimit = value;
                RaisePropertyChanged("TotalSitesAddedLimit");
            }
        }

        private long _todaySitesAddedCount;
        public long TodaySitesAddedCount {
            get
            {
                return this._todaySitesAddedCount;
            }
            set
            {
                if (this._todaySitesAddedCount == value)
                {
                    return;
                }
                this._todaySitesAddedCount = value;
                RaisePropertyChanged("TodaySitesAddedCount");
            }
        }

        /// <summary>
        /// Changing this date does not reset TodaySitesAddedCount; the caller has to update the two
        /// separately, and each fires its own PropertyChanged.
        /// </summary>
        private System.Nullable<System.DateTime> _todaySitesAddedDate;
        public System.Nullable<System.DateTime> TodaySitesAddedDate {
            get
            {
                return this._todaySitesAddedDate;
            }
            set
            {
                if (System.Nullable.Equals<System.DateTime>(this._todaySitesAddedDate, value))
                {
                    return;
                }
                this._todaySitesAddedDate = value;
                RaisePropertyChanged("TodaySitesAddedDate");
            }
        }

        private string _sitesFilter;
        public string SitesFilter
        {
            get
            {
                return this._sitesFilter;
            }
            set
            {
                if (string.Equals(this._sitesFilter, value))
                {
                    return;
                }
                this._sitesFilter = value;
                RaisePropertyChanged("SitesFilter");
            }
        }

        /// <summary>
        /// In these three nullable ids, null and 0 are different values: changing 0 to null
        /// notifies, and so does changing null to 0, because Nullable.Equals sees one side without
        /// a value.
        /// </summary>
        private System.Nullable<long> _lastProjectDescriptionGroupId;
        public System.Nullable<long> LastProjectDescriptionGroupId {
            get
            {
                return this._lastProjectDescriptionGroupId;
            }
            set
            {
                if (System.Nullable.Equals<long>(this._lastProjectDescriptionGroupId, value))
                {
                    return;
                }
                this._lastProjectDescriptionGroupId = value;
                RaisePropertyChanged("LastProjectDescriptionGroupId");
            }
        }

        private System.Nullable<long> _lastProjectDescriptionId;
        public System.Nullable<long> LastProjectDescriptionId {
            get
            {
                return this._lastProjectDescriptionId;
            }
            set
            {
                if (System.Nullable.Equals<long>(this._lastProjectDescriptionId, value))
                {
                    return;
                }
                this._lastProjectDescriptionId = value;
                RaisePropertyChanged("LastProjectDescriptionId");
            }
        }

        private System.Nullable<long> _lastProjectTitleId;
        public System.Nullable<long> LastProjectTitleId {
            get
            {
                return this._lastProjectTitleId;
            }
            set
            {
                if (System.Nullable.Equals<long>(this._lastProjectTitleId, value))
                {
                    return;
                }
                this._lastProjectTitleId = value;
                RaisePropertyChanged("LastProjectTitleId");
            }
        }

        /// <summary>
        /// These four ids are plain longs, so they start at 0 and cannot hold null; any long, with
        /// no range check, is stored when it differs from the current value.
        /// </summary>
        private long _selectionItemMethodIdProjectTitle;
        public long SelectionItemMethodIdProjectTitle {
            get
            {
                return this._selectionItemMethodIdProjectTitle;
            }
            set
            {
                if (this._selectionItemMethodIdProjectTitle == value)
                {
                    return;
                }
                this._selectionItemMethodIdProjectTitle = value;
                RaisePropertyChanged("SelectionItemMethodIdProjectTitle");
            }
        }

        private long _selectionItemMethodIdProjectDescriptionGroup;
        public long SelectionItemMethodIdProjectDescriptionGroup {
            get
            {
                return this._selectionItemMethodIdProjectDescriptionGroup;
            }
            set
            {
                if (this._selectionItemMethodIdProjectDescriptionGroup == value)
                {
                    return;
                }
                this._selectionItemMethodIdProjectDescriptionGroup = value;
                RaisePropertyChanged("SelectionItemMethodIdProjectDescriptionGroup");
            }
        }

        private long _selectionItemMethodIdProjectDescription;
        public long SelectionItemMethodIdProjectDescription {
            get
            {
                return this._selectionItemMethodIdProjectDescription;
            }
            set
            {
                if (this._selectionItemMethodIdProjectDescription == value)
                {
                    return;
                }
                this._selectionItemMethodIdProjectDescription = value;
                RaisePropertyChanged("SelectionItemMethodIdProjectDescription");
            }
        }

        private long _selectionItemMethodIdProjectFormFieldGroupUserCreatedText;
        public long SelectionItemMethodIdProjectFormFieldGroupUserCreatedText {
            get
            {
                return this._selectionItemMethodIdProjectFormFieldGroupUserCreatedText;
            }
            set
            {
                if (this._selectionItemMethodIdProjectFormFieldGroupUserCreatedText == value)
                {
                    return;
                }
                this._selectionItemMethodIdProjectFormFieldGroupUserCreatedText = value;
                RaisePropertyChanged("SelectionItemMethodIdProjectFormFieldGroupUserCreatedText");
            }
        }

        private bool _isSitesToAddFilteredDynamic;
        public bool IsSitesToAddFilteredDynamic
        {
            get
            {
                return this._isSitesToAddFilteredDynamic;
            }
            set
            {
                if (this._isSitesToAddFilteredDynamic == value)
                {
                    return;
                }
                this._isSitesToAddFilteredDynamic = value;
                RaisePropertyChanged("IsSitesToAddFilteredDynamic");
            }
        }

        /// <summary>
        /// Nullable like the ids above; the setter accepts any long or null and notifies only when
        /// the value actually differs.
        /// </summary>
        private System.Nullable<long> _serverReportSendStatus;
        public System.Nullable<long> ServerReportSendStatus {
            get
            {
                return this._serverReportSendStatus;
            }
            set {
                if (System.Nullable.Equals<long>(this._serverReportSendStatus, value))
                {
                    return;
                }
                this._serverReportSendStatus = value;
                RaisePropertyChanged("ServerReportSendStatus");
            }
        }

        private ProjectGroup _projectGroup;
        /// <summary>
        /// Changing ProjectGroup does not update ProjectGroupId, and setting ProjectGroupId does
        /// not load or replace this object; keeping the two consistent is up to the caller. Because
        /// the property is virtual, a derived class that overrides it replaces this check and
        /// notification unless it calls the base accessor.
        /// </summary>
        public virtual ProjectGroup ProjectGroup
        {
            get
            {
                return this._projectGroup;
            }
            set {
                // object.Equals returns true for the same reference or two nulls and otherwise
                // calls Equals on the stored group, so if ProjectGroup overrides Equals, a
                // different but equal instance is not stored and raises nothing.
                if (object.Equals(this._projectGroup, value))
                {
                    return;
                }
                this._projectGroup = value;
                RaisePropertyChanged("ProjectGroup"); 
            }
        }
    }
}
