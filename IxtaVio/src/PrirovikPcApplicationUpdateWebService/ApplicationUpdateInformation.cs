namespace IxtaVio.PrirovikPcApplicationUpdateWebService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/htpcua")]
    public partial class ApplicationUpdateInformation {
        
        private string applicationVersionField;
        
        private string applicationNameField;
        
        private string latestVersionField;
        
        private bool mustUpdateField;
        
        private string updateFilePhysicalPathField;
        
        private string updateFileWebUrlField;
        
        private string[] filesField;
        
        private bool updateAvailableField;
        
        /// <remarks/>
        public string ApplicationVersion {
            get {
                return this.applicationVersionField;
            }
            set {
                this.applicationVersionField = value;
            }
        }
        
        /// <remarks/>
        public string ApplicationName {
            get {
                return this.applicationNameField;
            }
            set {
                this.applicationNameField = value;
            }
        }
        
        /// <remarks/>
        public string LatestVersion {
            get {
                return this.latestVersionField;
            }
            set {
                this.latestVersionField = value;
            }
        }
        
        /// <remarks/>
        public bool MustUpdate {
            get {
                return this.mustUpdateField;
            }
            set {
                this.mustUpdateField = value;
            }
        }
        
        /// <remarks/>
        public string UpdateFilePhysicalPath {
            get {
                return this.updateFilePhysicalPathField;
            }
            set {
                this.updateFilePhysicalPathField = value;
            }
        }
        
        /// <remarks/>
        public string UpdateFileWebUrl {
            get {
                return this.updateFileWebUrlField;
            }
            set {
                this.updateFileWebUrlField = value;
            }
        }
        
        /// <remarks/>
        public string[] Files {
            get {
                return this.filesField;
            }
            set {
                this.filesField = value;
            }
        }
        
        /// <remarks/>
        public bool UpdateAvailable {
            get {
                return this.updateAvailableField;
            }
            set {
                this.updateAvailableField = value;
            }
        }
    }
}
