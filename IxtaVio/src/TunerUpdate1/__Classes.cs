namespace IxtaVio.TunerUpdate1 {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://device-update.com/tunerupdate1", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class S_Header : System.Web.Services.Protocols.SoapHeader {
        
        private string usernameField;
        
        private string passwordField;
        
        private System.Xml.XmlAttribute[] anyAttrField;

        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IscUpdateInfoToDevice {
        
        private bool hasApplicationUpdateField;
        
        private string applicationVersionStringField;
        
        private uint applicationVersionUintField;
        
        private byte[] applicationBinaryField;
        
        private bool hasCoreUpdateField;
        
        private string coreVersionStringField;
        
        private uint coreVersionUintField;
        
        private byte[] coreBinaryField;
        
        private int returnCodeField;
        
        private bool successField;
        
        private string messageField;

        private bool isRequiredField;

        public bool HasApplicationUpdate {
            get {
                return this.hasApplicationUpdateField;
            }
            set {
                this.hasApplicationUpdateField = value;
            }
        }
        
        public string ApplicationVersionString {
            get {
                return this.applicationVersionStringField;
            }
            set {
                this.applicationVersionStringField = value;
            }
        }
        
        public uint ApplicationVersionUint {
            get {
                return this.applicationVersionUintField;
            }
            set {
                this.applicationVersionUintField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] ApplicationBinary {
            get {
                return this.applicationBinaryField;
            }
            set {
                this.applicationBinaryField = value;
            }
        }
        
        public bool HasCoreUpdate {
            get {
                return this.hasCoreUpdateField;
            }
            set {
                this.hasCoreUpdateField = value;
            }
        }
        
        public string CoreVersionString {
            get {
                return this.coreVersionStringField;
            }
            set {
                this.coreVersionStringField = value;
            }
        }
        
        public uint CoreVersionUint {
            get {
                return this.coreVersionUintField;
            }
            set {
                this.coreVersionUintField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] CoreBinary {
            get {
                return this.coreBinaryField;
            }
            set {
                this.coreBinaryField = value;
            }
        }
        
        public int ReturnCode {
            get {
                return this.returnCodeField;
            }
            set {
                this.returnCodeField = value;
            }
        }
        
        public bool Success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
            }
        }
        
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }

        public bool IsRequired
        {
            get
            {
                return this.isRequiredField;
            }
            set
            {
                this.isRequiredField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IscUpdateInfoFromDevice {
        
        private string applicationVersionStringField;
        
        private uint applicationVersionUintField;
        
        private bool hasCoreField;
        
        private string coreVersionStringField;
        
        private uint coreVersionUintField;
        
        private string currentConfigurationProgrammedNameField;
        
        private uint[] configMessageIdsField;
        
        private bool appIsInstalledField;
        
        private bool inRecoveryModeField;
        
        private bool hasValidMasterParmFileField;
        
        private int hardwareVersionField;

        public string ApplicationVersionString {
            get {
                return this.applicationVersionStringField;
            }
            set {
                this.applicationVersionStringField = value;
            }
        }
        
        public uint ApplicationVersionUint {
            get {
                return this.applicationVersionUintField;
            }
            set {
                this.applicationVersionUintField = value;
            }
        }
        
        public bool HasCore {
            get {
                return this.hasCoreField;
            }
            set {
                this.hasCoreField = value;
            }
        }
        
        public string CoreVersionString {
            get {
                return this.coreVersionStringField;
            }
            set {
                this.coreVersionStringField = value;
            }
        }
        
        public uint CoreVersionUint {
            get {
                return this.coreVersionUintField;
            }
            set {
                this.coreVersionUintField = value;
            }
        }
        
        public string CurrentConfigurationProgrammedName {
            get {
                return this.currentConfigurationProgrammedNameField;
            }
            set {
                this.currentConfigurationProgrammedNameField = value;
            }
        }
        
        public uint[] ConfigMessageIds {
            get {
                return this.configMessageIdsField;
            }
            set {
                this.configMessageIdsField = value;
            }
        }
        
        public bool AppIsInstalled {
            get {
                return this.appIsInstalledField;
            }
            set {
                this.appIsInstalledField = value;
            }
        }
        
        public bool InRecoveryMode {
            get {
                return this.inRecoveryModeField;
            }
            set {
                this.inRecoveryModeField = value;
            }
        }
        
        public bool HasValidMasterParmFile {
            get {
                return this.hasValidMasterParmFileField;
            }
            set {
                this.hasValidMasterParmFileField = value;
            }
        }

        public int HardwareVersion
        {
            get
            {
                return this.hardwareVersionField;
            }
            set
            {
                this.hardwareVersionField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Me20UpdateAction {
        
        private FileActions fileActionField;
        
        private string fileNameField;
        
        private string imagePathField;
        
        private string httpUrlField;
        
        private bool isZippedField;
        
        private string dbIdField;

        private int fileTypeField;

        public FileActions FileAction {
            get {
                return this.fileActionField;
            }
            set {
                this.fileActionField = value;
            }
        }
        
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
        
        public string ImagePath {
            get {
                return this.imagePathField;
            }
            set {
                this.imagePathField = value;
            }
        }
        
        public string HttpUrl {
            get {
                return this.httpUrlField;
            }
            set {
                this.httpUrlField = value;
            }
        }
        
        public bool IsZipped {
            get {
                return this.isZippedField;
            }
            set {
                this.isZippedField = value;
            }
        }
        
        public string DbId {
            get {
                return this.dbIdField;
            }
            set {
                this.dbIdField = value;
            }
        }

        public int FileType
        {
            get
            {
                return this.fileTypeField;
            }
            set
            {
                this.fileTypeField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Me20UpdateResult {
        
        private bool resultField;
        
        private Me20UpdateReturnCodes returnCodeField;
        
        private bool hasUpdatesField;
        
        private bool hasPreloadField;
        
        private Me20UpdateAction[] updateActionsField;
        
        private string imageVersionField;
        
        private string mainExeVersionField;
        
        private string lastSessionRecordField;
        
        private string sessionIdField;
        
        private Me20CalNotFoundStatuses calNotFoundStatusField;
        
        private Me20PreloadStatuses preloadStatusField;
        
        private uint debugField;
        
        private string daoLibVersionField;
        
        private string webSvcVersionField;
        
        private bool hasDiagnoticReadField;
        
        private bool sessionRecordsNeededField;
        
        private bool resetMarriedVinsField;
        
        private bool fullImageUpdateField;
        
        private bool hasSpecialUpdateField;
        
        private int imageFileCOuntField;
        
        private int preloadFileCountField;
        
        private int specialUpdateFileCountField;
        
        private bool hasManifestUpdateField;
        
        private bool hasVinAuthorizationFileField;
        
        private string authorizedVinsField;
        
        private GmSdKyInfo gmSdKyField;

        private MultiUseInfo multiUseField;

        public bool Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        public Me20UpdateReturnCodes ReturnCode {
            get {
                return this.returnCodeField;
            }
            set {
                this.returnCodeField = value;
            }
        }
        
        public bool HasUpdates {
            get {
                return this.hasUpdatesField;
            }
            set {
                this.hasUpdatesField = value;
            }
        }
        
        public bool HasPreload {
            get {
                return this.hasPreloadField;
            }
            set {
                this.hasPreloadField = value;
            }
        }
        
        public Me20UpdateAction[] UpdateActions {
            get {
                return this.updateActionsField;
            }
            set {
                this.updateActionsField = value;
            }
        }
        
        public string ImageVersion {
            get {
                return this.imageVersionField;
            }
            set {
                this.imageVersionField = value;
            }
        }
        
        public string MainExeVersion {
            get {
                return this.mainExeVersionField;
            }
            set {
                this.mainExeVersionField = value;
            }
        }
        
        public string LastSessionRecord {
            get {
                return this.lastSessionRecordField;
            }
            set {
                this.lastSessionRecordField = value;
            }
        }
        
        public string SessionId {
            get {
                return this.sessionIdField;
            }
            set {
                this.sessionIdField = value;
            }
        }
        
        public Me20CalNotFoundStatuses CalNotFoundStatus {
            get {
                return this.calNotFoundStatusField;
            }
            set {
                this.calNotFoundStatusField = value;
            }
        }
        
        public Me20PreloadStatuses PreloadStatus {
            get {
                return this.preloadStatusField;
            }
            set {
                this.preloadStatusField = value;
            }
        }
        
        public uint Debug {
            get {
                return this.debugField;
            }
            set {
                this.debugField = value;
            }
        }
        
        public string DaoLibVersion {
            get {
                return this.daoLibVersionField;
            }
            set {
                this.daoLibVersionField = value;
            }
        }
        
        public string WebSvcVersion {
            get {
                return this.webSvcVersionField;
            }
            set {
                this.webSvcVersionField = value;
            }
        }
        
        public bool HasDiagnoticRead {
            get {
                return this.hasDiagnoticReadField;
            }
            set {
                this.hasDiagnoticReadField = value;
            }
        }
        
        public bool SessionRecordsNeeded {
            get {
                return this.sessionRecordsNeededField;
            }
            set {
                this.sessionRecordsNeededField = value;
            }
        }
        
        public bool ResetMarriedVins {
            get {
                return this.resetMarriedVinsField;
            }
            set {
                this.resetMarriedVinsField = value;
            }
        }
        
        public bool FullImageUpdate {
            get {
                return this.fullImageUpdateField;
            }
            set {
                this.fullImageUpdateField = value;
            }
        }
        
        public bool HasSpecialUpdate {
            get {
                return this.hasSpecialUpdateField;
            }
            set {
                this.hasSpecialUpdateField = value;
            }
        }
        
        public int ImageFileCOunt {
            get {
                return this.imageFileCOuntField;
            }
            set {
                this.imageFileCOuntField = value;
            }
        }
        
        public int PreloadFileCount {
            get {
                return this.preloadFileCountField;
            }
            set {
                this.preloadFileCountField = value;
            }
        }
        
        public int SpecialUpdateFileCount {
            get {
                return this.specialUpdateFileCountField;
            }
            set {
                this.specialUpdateFileCountField = value;
            }
        }
        
        public bool HasManifestUpdate {
            get {
                return this.hasManifestUpdateField;
            }
            set {
                this.hasManifestUpdateField = value;
            }
        }
        
        public bool HasVinAuthorizationFile {
            get {
                return this.hasVinAuthorizationFileField;
            }
            set {
                this.hasVinAuthorizationFileField = value;
            }
        }
        
        public string AuthorizedVins {
            get {
                return this.authorizedVinsField;
            }
            set {
                this.authorizedVinsField = value;
            }
        }
        
        public GmSdKyInfo GmSdKy {
            get {
                return this.gmSdKyField;
            }
            set {
                this.gmSdKyField = value;
            }
        }

        public MultiUseInfo MultiUse
        {
            get
            {
                return this.multiUseField;
            }
            set
            {
                this.multiUseField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GmSdKyInfo {
        
        private bool hasEcmKnfField;
        
        private bool hasTcmKnfField;
        
        private bool hasEcmKupdateField;
        
        private bool hasTcmKupdateField;
        
        private ulong esdField;
        
        private ulong tsdField;
        
        private ulong ekdField;
        
        private ulong tkdField;
        
        private ulong eswsField;
        
        private ulong tswsField;
        
        private ulong ekwsField;
        
        private ulong tkdwsField;
        
        private bool eksField;

        private bool tksField;

        public bool HasEcmKnf {
            get {
                return this.hasEcmKnfField;
            }
            set {
                this.hasEcmKnfField = value;
            }
        }
        
        public bool HasTcmKnf {
            get {
                return this.hasTcmKnfField;
            }
            set {
                this.hasTcmKnfField = value;
            }
        }
        
        public bool HasEcmKupdate {
            get {
                return this.hasEcmKupdateField;
            }
            set {
                this.hasEcmKupdateField = value;
            }
        }
        
        public bool HasTcmKupdate {
            get {
                return this.hasTcmKupdateField;
            }
            set {
                this.hasTcmKupdateField = value;
            }
        }
        
        public ulong Esd {
            get {
                return this.esdField;
            }
            set {
                this.esdField = value;
            }
        }
        
        public ulong Tsd {
            get {
                return this.tsdField;
            }
            set {
                this.tsdField = value;
            }
        }
        
        public ulong Ekd {
            get {
                return this.ekdField;
            }
            set {
                this.ekdField = value;
            }
        }
        
        public ulong Tkd {
            get {
                return this.tkdField;
            }
            set {
                this.tkdField = value;
            }
        }
        
        public ulong Esws {
            get {
                return this.eswsField;
            }
            set {
                this.eswsField = value;
            }
        }
        
        public ulong Tsws {
            get {
                return this.tswsField;
            }
            set {
                this.tswsField = value;
            }
        }
        
        public ulong Ekws {
            get {
                return this.ekwsField;
            }
            set {
                this.ekwsField = value;
            }
        }
        
        public ulong Tkdws {
            get {
                return this.tkdwsField;
            }
            set {
                this.tkdwsField = value;
            }
        }
        
        public bool Eks {
            get {
                return this.eksField;
            }
            set {
                this.eksField = value;
            }
        }

        public bool Tks {
            get {
                return this.tksField;
            }
            set {
                this.tksField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MultiUseInfo {
        
        private uint useCountField;
        
        private uint remainingUsesField;
        
        private uint totalCreditsField;
        
        private uint purchasedCreditsField;
        
        private uint adjustedCreditsField;
        
        private OpCodes opCodeField;
        
        private bool hasCreditUpdateField;
        
        private string customerPurchaseOrderField;
        
        private string orderNumberField;
        
        private string orderDateField;
        
        private bool successfulCreditUpdateField;

        private int deviceLoadIdField;

        public uint UseCount {
            get {
                return this.useCountField;
            }
            set {
                this.useCountField = value;
            }
        }
        
        public uint RemainingUses {
            get {
                return this.remainingUsesField;
            }
            set {
                this.remainingUsesField = value;
            }
        }
        
        public uint TotalCredits {
            get {
                return this.totalCreditsField;
            }
            set {
                this.totalCreditsField = value;
            }
        }
        
        public uint PurchasedCredits {
            get {
                return this.purchasedCreditsField;
            }
            set {
                this.purchasedCreditsField = value;
            }
        }
        
        public uint AdjustedCredits {
            get {
                return this.adjustedCreditsField;
            }
            set {
                this.adjustedCreditsField = value;
            }
        }
        
        public OpCodes OpCode {
            get {
                return this.opCodeField;
            }
            set {
                this.opCodeField = value;
            }
        }
        
        public bool HasCreditUpdate {
            get {
                return this.hasCreditUpdateField;
            }
            set {
                this.hasCreditUpdateField = value;
            }
        }
        
        public string CustomerPurchaseOrder {
            get {
                return this.customerPurchaseOrderField;
            }
            set {
                this.customerPurchaseOrderField = value;
            }
        }
        
        public string OrderNumber {
            get {
                return this.orderNumberField;
            }
            set {
                this.orderNumberField = value;
            }
        }
        
        public string OrderDate {
            get {
                return this.orderDateField;
            }
            set {
                this.orderDateField = value;
            }
        }
        
        public bool SuccessfulCreditUpdate {
            get {
                return this.successfulCreditUpdateField;
            }
            set {
                this.successfulCreditUpdateField = value;
            }
        }

        public int DeviceLoadId {
            get {
                return this.deviceLoadIdField;
            }
            set {
                this.deviceLoadIdField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VinUsageFileInfo {
        
        private byte[] vinUsageFileField;

        private bool isZippedField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] VinUsageFile {
            get {
                return this.vinUsageFileField;
            }
            set {
                this.vinUsageFileField = value;
            }
        }

        public bool IsZipped {
            get {
                return this.isZippedField;
            }
            set {
                this.isZippedField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MultiUseInfoWithVinFile {
        
        private VinUsageFileInfo vinFileField;

        private MultiUseInfo vinUseInfoField;

        public VinUsageFileInfo VinFile {
            get {
                return this.vinFileField;
            }
            set {
                this.vinFileField = value;
            }
        }
        
        public MultiUseInfo VinUseInfo {
            get {
                return this.vinUseInfoField;
            }
            set {
                this.vinUseInfoField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Me20Error {
        
        private string errorCodeField;

        private string errorMessageField;

        public string ErrorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
        
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Me20CalibrationInfo {
        private string calibrationNameField;

        private bool isRequiredField;

        private bool isSupportedField;

        private int statusEnumValueField;
        
        private int moduleTypeIdField;

        public string CalibrationName {
            get {
                return this.calibrationNameField;
            }
            set {
                this.calibrationNameField = value;
            }
        }
        
        public bool IsRequired {
            get {
                return this.isRequiredField;
            }
            set {
                this.isRequiredField = value;
            }
        }
        
        public bool IsSupported {
            get {
                return this.isSupportedField;
            }
            set {
                this.isSupportedField = value;
            }
        }
        
        public int StatusEnumValue {
            get {
                return this.statusEnumValueField;
            }
            set {
                this.statusEnumValueField = value;
            }
        }

        public int ModuleTypeId {
            get {
                return this.moduleTypeIdField;
            }
            set {
                this.moduleTypeIdField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LastConnectedVecichleDetail {
        
        private string vINField;
        
        private Me20CalibrationInfo[] calibrationsField;

        private bool isMarriedVinField;

        public string VIN {
            get {
                return this.vINField;
            }
            set {
                this.vINField = value;
            }
        }
        
        public Me20CalibrationInfo[] Calibrations {
            get {
                return this.calibrationsField;
            }
            set {
                this.calibrationsField = value;
            }
        }

        public bool IsMarriedVin {
            get {
                return this.isMarriedVinField;
            }
            set {
                this.isMarriedVinField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Me20ProgarmmerInfo {
        
        private uint serialNumberField;
        
        private string partNumberField;
        
        private LastConnectedVecichleDetail lastConnectedVehicleField;
        
        private byte[] fileManifestField;
        
        private uint[] preloadTypesField;
        
        private Me20Error[] deviceErrorsField;
        
        private int programmerStatusField;
        
        private string marriedVinField;
        
        private string pcAppVersionField;
        
        private string[] sessionRecordFileNamesOnDeviceField;
        
        private string counterField;
        
        private byte[] sessionRecordsField;
        
        private bool inBootloaderModeField;
        
        private string imageVersionFromME20Field;
        
        private string mainExeVersionFromME20Field;
        
        private string spectrumCoreVersionStrField;
        
        private GmSdKyInfo gmSdKyField;

        private bool isMultiLoadPartField;

        private MultiUseInfoWithVinFile multiUseField;

        private bool isSpectrumField;

        public uint SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        public string PartNumber {
            get {
                return this.partNumberField;
            }
            set {
                this.partNumberField = value;
            }
        }
        
        public LastConnectedVecichleDetail LastConnectedVehicle {
            get {
                return this.lastConnectedVehicleField;
            }
            set {
                this.lastConnectedVehicleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] FileManifest {
            get {
                return this.fileManifestField;
            }
            set {
                this.fileManifestField = value;
            }
        }
        
        public uint[] PreloadTypes {
            get {
                return this.preloadTypesField;
            }
            set {
                this.preloadTypesField = value;
            }
        }
        
        public Me20Error[] DeviceErrors {
            get {
                return this.deviceErrorsField;
            }
            set {
                this.deviceErrorsField = value;
            }
        }
        
        public int ProgrammerStatus {
            get {
                return this.programmerStatusField;
            }
            set {
                this.programmerStatusField = value;
            }
        }
        
        public string MarriedVin {
            get {
                return this.marriedVinField;
            }
            set {
                this.marriedVinField = value;
            }
        }
        
        public string PcAppVersion {
            get {
                return this.pcAppVersionField;
            }
            set {
                this.pcAppVersionField = value;
            }
        }
        
        public string[] SessionRecordFileNamesOnDevice {
            get {
                return this.sessionRecordFileNamesOnDeviceField;
            }
            set {
                this.sessionRecordFileNamesOnDeviceField = value;
            }
        }
        
        public string Counter {
            get {
                return this.counterField;
            }
            set {
                this.counterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] SessionRecords {
            get {
                return this.sessionRecordsField;
            }
            set {
                this.sessionRecordsField = value;
            }
        }
        
        public bool InBootloaderMode {
            get {
                return this.inBootloaderModeField;
            }
            set {
                this.inBootloaderModeField = value;
            }
        }
        
        public string ImageVersionFromME20 {
            get {
                return this.imageVersionFromME20Field;
            }
            set {
                this.imageVersionFromME20Field = value;
            }
        }
        
        public string MainExeVersionFromME20 {
            get {
                return this.mainExeVersionFromME20Field;
            }
            set {
                this.mainExeVersionFromME20Field = value;
            }
        }
        
        public string SpectrumCoreVersionStr {
            get {
                return this.spectrumCoreVersionStrField;
            }
            set {
                this.spectrumCoreVersionStrField = value;
            }
        }
        
        public GmSdKyInfo GmSdKy {
            get {
                return this.gmSdKyField;
            }
            set {
                this.gmSdKyField = value;
            }
        }

        public bool IsMultiLoadPart
        {
            get
            {
                return this.isMultiLoadPartField;
            }
            set
            {
                this.isMultiLoadPartField = value;
            }
        }

        public MultiUseInfoWithVinFile MultiUse
        {
            get
            {
                return this.multiUseField;
            }
            set
            {
                this.multiUseField = value;
            }
        }

        public bool IsSpectrum
        {
            get
            {
                return this.isSpectrumField;
            }
            set
            {
                this.isSpectrumField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PingInfo {
        
        private bool resultField;

        private string[] sessionRecordsNeededField;

        public bool Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        public string[] SessionRecordsNeeded {
            get {
                return this.sessionRecordsNeededField;
            }
            set {
                this.sessionRecordsNeededField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://device-update.com/tunerupdate1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SpectrumUpdateAction {
        
        private SpectrumFileActions fileActionField;
        
        private string fileNameField;
        
        private string imagePathField;
        
        private string httpUrlField;
        
        private bool isZippedField;
        
        private string dbIdField;

        private int fileTypeField;

        public SpectrumFileActions FileAction {
            get {
                return this.fileActionField;
            }
            set {
                this.fileActionField = value;
            }
        }
        
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
        
        public string ImagePath {
            get {
                return this.imagePathField;
            }
            set {
                this.imagePathField = value;
            }
        }
        
        public string HttpUrl {
            get {
                return this.httpUrlField;
            }
            set {
                this.httpUrlField = value;
            }
        }
        
        public bool IsZipped {
            get {
                return this.isZippedField;
            }
            set {
                this.isZippedField = value;
            }
        }
        
        public string DbId {
            get {
                return this.dbIdField;
            }
            set {
                this.dbIdField = value;
            }
        }

        public int FileType {
            get {
                return this.fileTypeField;
            }
            set {
                this.fileTypeField = value;
            }
        }
    }
}
