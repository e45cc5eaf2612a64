namespace PluginValsaNo.valsano {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="api_otaSoap", Namespace="XmlServices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(OrderRoomType))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(RecType))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ErrorType))]
    public class api_ota : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback getObjectsOperationCompleted;
        private System.Threading.SendOrPostCallback getObjectOperationCompleted;
        private System.Threading.SendOrPostCallback getRoomsOperationCompleted;
        private System.Threading.SendOrPostCallback getRoomOperationCompleted;
        private System.Threading.SendOrPostCallback getRateplansOperationCompleted;
        private System.Threading.SendOrPostCallback getRateplanOperationCompleted;
        private System.Threading.SendOrPostCallback getAllOperationCompleted;
        private System.Threading.SendOrPostCallback setPriceOperationCompleted;
        private System.Threading.SendOrPostCallback setAllotmentOperationCompleted;
        private System.Threading.SendOrPostCallback setAvailabilityOperationCompleted;
        private System.Threading.SendOrPostCallback setMinMaxStayParamsOperationCompleted;
        private System.Threading.SendOrPostCallback setMinMaxReleaseDayOperationCompleted;
        private System.Threading.SendOrPostCallback setAllOperationCompleted;
        private System.Threading.SendOrPostCallback setRateplanOperationCompleted;
        private System.Threading.SendOrPostCallback setCloseToArrivalOperationCompleted;
        private System.Threading.SendOrPostCallback setCloseToDepartureOperationCompleted;
        private System.Threading.SendOrPostCallback getOrdersOperationCompleted;
        private System.Threading.SendOrPostCallback getOrderOperationCompleted;
        private System.Threading.SendOrPostCallback setPreorderConfirmationOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;
        public api_ota() {
            this.Url = global::PluginValsaNo.Properties.Settings.Default.PluginValsaNo_pl_smcloud_valsano_fdev7_lordato_pl_valsano_baza_api_ota;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public event getObjectsCompletedEventHandler getObjectsCompleted;

        public event getObjectCompletedEventHandler getObjectCompleted;

        public event getRoomsCompletedEventHandler getRoomsCompleted;

        public event getRoomCompletedEventHandler getRoomCompleted;

        public event getRateplansCompletedEventHandler getRateplansCompleted;

        public event getRateplanCompletedEventHandler getRateplanCompleted;

        public event getAllCompletedEventHandler getAllCompleted;

        public event setPriceCompletedEventHandler setPriceCompleted;

        public event setAllotmentCompletedEventHandler setAllotmentCompleted;

        public event setAvailabilityCompletedEventHandler setAvailabilityCompleted;

        public event setMinMaxStayParamsCompletedEventHandler setMinMaxStayParamsCompleted;

        public event setMinMaxReleaseDayCompletedEventHandler setMinMaxReleaseDayCompleted;

        public event setAllCompletedEventHandler setAllCompleted;

        public event setRateplanCompletedEventHandler setRateplanCompleted;

        public event setCloseToArrivalCompletedEventHandler setCloseToArrivalCompleted;

        public event setCloseToDepartureCompletedEventHandler setCloseToDepartureCompleted;

        public event getOrdersCompletedEventHandler getOrdersCompleted;

        public event getOrderCompletedEventHandler getOrderCompleted;

        public event setPreorderConfirmationCompletedEventHandler setPreorderConfirmationCompleted;

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicesgetObjects", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public getObjectsReturn getObjects(AuthChannelManager auth_chmgr, getObjectsParams @params) {
            object[] results = this.Invoke("getObjects", new object[] {
                        auth_chmgr,
                        @params});
            return ((getObjectsReturn)(results[0]));
        }

        public void getObjectsAsync(AuthChannelManager auth_chmgr, getObjectsParams @params) {
            this.getObjectsAsync(auth_chmgr, @params, null);
        }

        public void getObjectsAsync(AuthChannelManager auth_chmgr, getObjectsParams @params, object userState) {
            if ((this.getObjectsOperationCompleted == null)) {
                this.getObjectsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetObjectsOperationCompleted);
            }
            this.InvokeAsync("getObjects", new object[] {
                        auth_chmgr,
                        @params}, this.getObjectsOperationCompleted, userState);
        }

        private void OngetObjectsOperationCompleted(object arg) {
            if ((this.getObjectsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getObjectsCompleted(this, new getObjectsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicesgetObject", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public getObjectReturn getObject(AuthChannelManager auth_chmgr, getObjectParams @params) {
            object[] results = this.Invoke("getObject", new object[] {
                        auth_chmgr,
                        @params});
            return ((getObjectReturn)(results[0]));
        }

        public void getObjectAsync(AuthChannelManager auth_chmgr, getObjectParams @params) {
            this.getObjectAsync(auth_chmgr, @params, null);
        }

        public void getObjectAsync(AuthChannelManager auth_chmgr, getObjectParams @params, object userState) {
            if ((this.getObjectOperationCompleted == null)) {
                this.getObjectOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetObjectOperationCompleted);
            }
            this.InvokeAsync("getObject", new object[] {
                        auth_chmgr,
                        @params}, this.getObjectOperationCompleted, userState);
        }

        private void OngetObjectOperationCompleted(object arg) {
            if ((this.getObjectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getObjectCompleted(this, new getObjectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicesgetRooms", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public getRoomsReturn getRooms(AuthChannelManager auth_chmgr, getRoomsParams @params) {
            object[] results = this.Invoke("getRooms", new object[] {
                        auth_chmgr,
                        @params});
            return ((getRoomsReturn)(results[0]));
        }

        public void getRoomsAsync(AuthChannelManager auth_chmgr, getRoomsParams @params) {
            this.getRoomsAsync(auth_chmgr, @params, null);
        }

        public void getRoomsAsync(AuthChannelManager auth_chmgr, getRoomsParams @params, object userState) {
            if ((this.getRoomsOperationCompleted == null)) {
                this.getRoomsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetRoomsOperationCompleted);
            }
            this.InvokeAsync("getRooms", new object[] {
                        auth_chmgr,
                        @params}, this.getRoomsOperationCompleted, userState);
        }

        private void OngetRoomsOperationCompleted(object arg) {
            if ((this.getRoomsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getRoomsCompleted(this, new getRoomsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicesgetRoom", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public getRoomReturn getRoom(AuthChannelManager auth_chmgr, getRoomParams @params) {
            object[] results = this.Invoke("getRoom", new object[] {
                        auth_chmgr,
                        @params});
            return ((getRoomReturn)(results[0]));
        }

        public void getRoomAsync(AuthChannelManager auth_chmgr, getRoomParams @params) {
            this.getRoomAsync(auth_chmgr, @params, null);
        }

        public void getRoomAsync(AuthChannelManager auth_chmgr, getRoomParams @params, object userState) {
            if ((this.getRoomOperationCompleted == null)) {
                this.getRoomOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetRoomOperationCompleted);
            }
            this.InvokeAsync("getRoom", new object[] {
                        auth_chmgr,
                        @params}, this.getRoomOperationCompleted, userState);
        }

        private void OngetRoomOperationCompleted(object arg) {
            if ((this.getRoomCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getRoomCompleted(this, new getRoomCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicesgetRateplans", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public getRateplansReturn getRateplans(AuthChannelManager auth_chmgr, getRateplansParams @params) {
            object[] results = this.Invoke("getRateplans", new object[] {
                        auth_chmgr,
                        @params});
            return ((getRateplansReturn)(results[0]));
        }

        public void getRateplansAsync(AuthChannelManager auth_chmgr, getRateplansParams @params) {
            this.getRateplansAsync(auth_chmgr, @params, null);
        }

        public void getRateplansAsync(AuthChannelManager auth_chmgr, getRateplansParams @params, object userState) {
            if ((this.getRateplansOperationCompleted == null)) {
                this.getRateplansOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetRateplansOperationCompleted);
            }
            this.InvokeAsync("getRateplans", new object[] {
                        auth_chmgr,
                        @params}, this.getRateplansOperationCompleted, userState);
        }

        private void OngetRateplansOperationCompleted(object arg) {
            if ((this.getRateplansCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getRateplansCompleted(this, new getRateplansCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicesgetRateplan", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public getRateplanReturn getRateplan(AuthChannelManager auth_chmgr, getRateplanParams @params) {
            object[] results = this.Invoke("getRateplan", new object[] {
                        auth_chmgr,
                        @params});
            return ((getRateplanReturn)(results[0]));
        }

        public void getRateplanAsync(AuthChannelManager auth_chmgr, getRateplanParams @params) {
            this.getRateplanAsync(auth_chmgr, @params, null);
        }

        public void getRateplanAsync(AuthChannelManager auth_chmgr, getRateplanParams @params, object userState) {
            if ((this.getRateplanOperationCompleted == null)) {
                this.getRateplanOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetRateplanOperationCompleted);
            }
            this.InvokeAsync("getRateplan", new object[] {
                        auth_chmgr,
                        @params}, this.getRateplanOperationCompleted, userState);
        }

        private void OngetRateplanOperationCompleted(object arg) {
            if ((this.getRateplanCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getRateplanCompleted(this, new getRateplanCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicesgetAll", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public getAllReturn getAll(AuthChannelManager auth_chmgr, getAllParams @params) {
            object[] results = this.Invoke("getAll", new object[] {
                        auth_chmgr,
                        @params});
            return ((getAllReturn)(results[0]));
        }

        public void getAllAsync(AuthChannelManager auth_chmgr, getAllParams @params) {
            this.getAllAsync(auth_chmgr, @params, null);
        }

        public void getAllAsync(AuthChannelManager auth_chmgr, getAllParams @params, object userState) {
            if ((this.getAllOperationCompleted == null)) {
                this.getAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAllOperationCompleted);
            }
            this.InvokeAsync("getAll", new object[] {
                        auth_chmgr,
                        @params}, this.getAllOperationCompleted, userState);
        }

        private void OngetAllOperationCompleted(object arg) {
            if ((this.getAllCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getAllCompleted(this, new getAllCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetPrice", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setPriceReturn setPrice(AuthChannelManager auth_chmgr, setPriceParams @params) {
            object[] results = this.Invoke("setPrice", new object[] {
                        auth_chmgr,
                        @params});
            return ((setPriceReturn)(results[0]));
        }

        public void setPriceAsync(AuthChannelManager auth_chmgr, setPriceParams @params) {
            this.setPriceAsync(auth_chmgr, @params, null);
        }

        public void setPriceAsync(AuthChannelManager auth_chmgr, setPriceParams @params, object userState) {
            if ((this.setPriceOperationCompleted == null)) {
                this.setPriceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetPriceOperationCompleted);
            }
            this.InvokeAsync("setPrice", new object[] {
                        auth_chmgr,
                        @params}, this.setPriceOperationCompleted, userState);
        }

        private void OnsetPriceOperationCompleted(object arg) {
            if ((this.setPriceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setPriceCompleted(this, new setPriceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetAllotment", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setAllotmentReturn setAllotment(AuthChannelManager auth_chmgr, setAllotmentParams @params) {
            object[] results = this.Invoke("setAllotment", new object[] {
                        auth_chmgr,
                        @params});
            return ((setAllotmentReturn)(results[0]));
        }

        public void setAllotmentAsync(AuthChannelManager auth_chmgr, setAllotmentParams @params) {
            this.setAllotmentAsync(auth_chmgr, @params, null);
        }

        public void setAllotmentAsync(AuthChannelManager auth_chmgr, setAllotmentParams @params, object userState) {
            if ((this.setAllotmentOperationCompleted == null)) {
                this.setAllotmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetAllotmentOperationCompleted);
            }
            this.InvokeAsync("setAllotment", new object[] {
                        auth_chmgr,
                        @params}, this.setAllotmentOperationCompleted, userState);
        }

        private void OnsetAllotmentOperationCompleted(object arg) {
            if ((this.setAllotmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setAllotmentCompleted(this, new setAllotmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetAvailability", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setAvailabilityReturn setAvailability(AuthChannelManager auth_chmgr, setAvailabilityParams @params) {
            object[] results = this.Invoke("setAvailability", new object[] {
                        auth_chmgr,
                        @params});
            return ((setAvailabilityReturn)(results[0]));
        }

        public void setAvailabilityAsync(AuthChannelManager auth_chmgr, setAvailabilityParams @params) {
            this.setAvailabilityAsync(auth_chmgr, @params, null);
        }

        public void setAvailabilityAsync(AuthChannelManager auth_chmgr, setAvailabilityParams @params, object userState) {
            if ((this.setAvailabilityOperationCompleted == null)) {
                this.setAvailabilityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetAvailabilityOperationCompleted);
            }
            this.InvokeAsync("setAvailability", new object[] {
                        auth_chmgr,
                        @params}, this.setAvailabilityOperationCompleted, userState);
        }

        private void OnsetAvailabilityOperationCompleted(object arg) {
            if ((this.setAvailabilityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setAvailabilityCompleted(this, new setAvailabilityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetMinMaxStayParams", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setMinMaxStayParamsReturn setMinMaxStayParams(AuthChannelManager auth_chmgr, setMinMaxStayParamsParams @params) {
            object[] results = this.Invoke("setMinMaxStayParams", new object[] {
                        auth_chmgr,
                        @params});
            return ((setMinMaxStayParamsReturn)(results[0]));
        }

        public void setMinMaxStayParamsAsync(AuthChannelManager auth_chmgr, setMinMaxStayParamsParams @params) {
            this.setMinMaxStayParamsAsync(auth_chmgr, @params, null);
        }

        public void setMinMaxStayParamsAsync(AuthChannelManager auth_chmgr, setMinMaxStayParamsParams @params, object userState) {
            if ((this.setMinMaxStayParamsOperationCompleted == null)) {
                this.setMinMaxStayParamsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetMinMaxStayParamsOperationCompleted);
            }
            this.InvokeAsync("setMinMaxStayParams", new object[] {
                        auth_chmgr,
                        @params}, this.setMinMaxStayParamsOperationCompleted, userState);
        }

        private void OnsetMinMaxStayParamsOperationCompleted(object arg) {
            if ((this.setMinMaxStayParamsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setMinMaxStayParamsCompleted(this, new setMinMaxStayParamsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetMinMaxReleaseDay", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setMinMaxReleaseDayReturn setMinMaxReleaseDay(AuthChannelManager auth_chmgr, setMinMaxReleaseDayParams @params) {
            object[] results = this.Invoke("setMinMaxReleaseDay", new object[] {
                        auth_chmgr,
                        @params});
            return ((setMinMaxReleaseDayReturn)(results[0]));
        }

        public void setMinMaxReleaseDayAsync(AuthChannelManager auth_chmgr, setMinMaxReleaseDayParams @params) {
            this.setMinMaxReleaseDayAsync(auth_chmgr, @params, null);
        }

        public void setMinMaxReleaseDayAsync(AuthChannelManager auth_chmgr, setMinMaxReleaseDayParams @params, object userState) {
            if ((this.setMinMaxReleaseDayOperationCompleted == null)) {
                this.setMinMaxReleaseDayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetMinMaxReleaseDayOperationCompleted);
            }
            this.InvokeAsync("setMinMaxReleaseDay", new object[] {
                        auth_chmgr,
                        @params}, this.setMinMaxReleaseDayOperationCompleted, userState);
        }

        private void OnsetMinMaxReleaseDayOperationCompleted(object arg) {
            if ((this.setMinMaxReleaseDayCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setMinMaxReleaseDayCompleted(this, new setMinMaxReleaseDayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetAll", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setAllReturn setAll(AuthChannelManager auth_chmgr, setAllParams @params) {
            object[] results = this.Invoke("setAll", new object[] {
                        auth_chmgr,
                        @params});
            return ((setAllReturn)(results[0]));
        }

        public void setAllAsync(AuthChannelManager auth_chmgr, setAllParams @params) {
            this.setAllAsync(auth_chmgr, @params, null);
        }

        public void setAllAsync(AuthChannelManager auth_chmgr, setAllParams @params, object userState) {
            if ((this.setAllOperationCompleted == null)) {
                this.setAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetAllOperationCompleted);
            }
            this.InvokeAsync("setAll", new object[] {
                        auth_chmgr,
                        @params}, this.setAllOperationCompleted, userState);
        }

        private void OnsetAllOperationCompleted(object arg) {
            if ((this.setAllCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setAllCompleted(this, new setAllCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetRateplan", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setRateplanReturn setRateplan(AuthChannelManager auth_chmgr, setRateplanParams @params) {
            object[] results = this.Invoke("setRateplan", new object[] {
                        auth_chmgr,
                        @params});
            return ((setRateplanReturn)(results[0]));
        }

        public void setRateplanAsync(AuthChannelManager auth_chmgr, setRateplanParams @params) {
            this.setRateplanAsync(auth_chmgr, @params, null);
        }

        public void setRateplanAsync(AuthChannelManager auth_chmgr, setRateplanParams @params, object userState) {
            if ((this.setRateplanOperationCompleted == null)) {
                this.setRateplanOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetRateplanOperationCompleted);
            }
            this.InvokeAsync("setRateplan", new object[] {
                        auth_chmgr,
                        @params}, this.setRateplanOperationCompleted, userState);
        }

        private void OnsetRateplanOperationCompleted(object arg) {
            if ((this.setRateplanCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setRateplanCompleted(this, new setRateplanCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetCloseToArrival", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setCloseToArrivalReturn setCloseToArrival(AuthChannelManager auth_chmgr, setCloseToArrivalParams @params) {
            object[] results = this.Invoke("setCloseToArrival", new object[] {
                        auth_chmgr,
                        @params});
            return ((setCloseToArrivalReturn)(results[0]));
        }

        public void setCloseToArrivalAsync(AuthChannelManager auth_chmgr, setCloseToArrivalParams @params) {
            this.setCloseToArrivalAsync(auth_chmgr, @params, null);
        }

        public void setCloseToArrivalAsync(AuthChannelManager auth_chmgr, setCloseToArrivalParams @params, object userState) {
            if ((this.setCloseToArrivalOperationCompleted == null)) {
                this.setCloseToArrivalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetCloseToArrivalOperationCompleted);
            }
            this.InvokeAsync("setCloseToArrival", new object[] {
                        auth_chmgr,
                        @params}, this.setCloseToArrivalOperationCompleted, userState);
        }

        private void OnsetCloseToArrivalOperationCompleted(object arg) {
            if ((this.setCloseToArrivalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setCloseToArrivalCompleted(this, new setCloseToArrivalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetCloseToDeparture", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setCloseToDepartureReturn setCloseToDeparture(AuthChannelManager auth_chmgr, setCloseToDepartureParams @params) {
            object[] results = this.Invoke("setCloseToDeparture", new object[] {
                        auth_chmgr,
                        @params});
            return ((setCloseToDepartureReturn)(results[0]));
        }

        public void setCloseToDepartureAsync(AuthChannelManager auth_chmgr, setCloseToDepartureParams @params) {
            this.setCloseToDepartureAsync(auth_chmgr, @params, null);
        }

        public void setCloseToDepartureAsync(AuthChannelManager auth_chmgr, setCloseToDepartureParams @params, object userState) {
            if ((this.setCloseToDepartureOperationCompleted == null)) {
                this.setCloseToDepartureOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetCloseToDepartureOperationCompleted);
            }
            this.InvokeAsync("setCloseToDeparture", new object[] {
                        auth_chmgr,
                        @params}, this.setCloseToDepartureOperationCompleted, userState);
        }

        private void OnsetCloseToDepartureOperationCompleted(object arg) {
            if ((this.setCloseToDepartureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setCloseToDepartureCompleted(this, new setCloseToDepartureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicesgetOrders", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public getOrdersReturn getOrders(AuthChannelManager auth_chmgr, getOrdersParams @params) {
            object[] results = this.Invoke("getOrders", new object[] {
                        auth_chmgr,
                        @params});
            return ((getOrdersReturn)(results[0]));
        }

        public void getOrdersAsync(AuthChannelManager auth_chmgr, getOrdersParams @params) {
            this.getOrdersAsync(auth_chmgr, @params, null);
        }

        public void getOrdersAsync(AuthChannelManager auth_chmgr, getOrdersParams @params, object userState) {
            if ((this.getOrdersOperationCompleted == null)) {
                this.getOrdersOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetOrdersOperationCompleted);
            }
            this.InvokeAsync("getOrders", new object[] {
                        auth_chmgr,
                        @params}, this.getOrdersOperationCompleted, userState);
        }

        private void OngetOrdersOperationCompleted(object arg) {
            if ((this.getOrdersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getOrdersCompleted(this, new getOrdersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicesgetOrder", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public getOrderReturn getOrder(AuthChannelManager auth_chmgr, getOrderParams @params) {
            object[] results = this.Invoke("getOrder", new object[] {
                        auth_chmgr,
                        @params});
            return ((getOrderReturn)(results[0]));
        }

        public void getOrderAsync(AuthChannelManager auth_chmgr, getOrderParams @params) {
            this.getOrderAsync(auth_chmgr, @params, null);
        }

        public void getOrderAsync(AuthChannelManager auth_chmgr, getOrderParams @params, object userState) {
            if ((this.getOrderOperationCompleted == null)) {
                this.getOrderOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetOrderOperationCompleted);
            }
            this.InvokeAsync("getOrder", new object[] {
                        auth_chmgr,
                        @params}, this.getOrderOperationCompleted, userState);
        }

        private void OngetOrderOperationCompleted(object arg) {
            if ((this.getOrderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getOrderCompleted(this, new getOrderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("XmlServicessetPreorderConfirmation", RequestNamespace="XmlServices", ResponseNamespace="XmlServices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public setPreorderConfirmationReturn setPreorderConfirmation(AuthChannelManager auth_chmgr, setPreorderConfirmationParams @params) {
            object[] results = this.Invoke("setPreorderConfirmation", new object[] {
                        auth_chmgr,
                        @params});
            return ((setPreorderConfirmationReturn)(results[0]));
        }

        public void setPreorderConfirmationAsync(AuthChannelManager auth_chmgr, setPreorderConfirmationParams @params) {
            this.setPreorderConfirmationAsync(auth_chmgr, @params, null);
        }

        public void setPreorderConfirmationAsync(AuthChannelManager auth_chmgr, setPreorderConfirmationParams @params, object userState) {
            if ((this.setPreorderConfirmationOperationCompleted == null)) {
                this.setPreorderConfirmationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetPreorderConfirmationOperationCompleted);
            }
            this.InvokeAsync("setPreorderConfirmation", new object[] {
                        auth_chmgr,
                        @params}, this.setPreorderConfirmationOperationCompleted, userState);
        }

        private void OnsetPreorderConfirmationOperationCompleted(object arg) {
            if ((this.setPreorderConfirmationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setPreorderConfirmationCompleted(this, new setPreorderConfirmationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
