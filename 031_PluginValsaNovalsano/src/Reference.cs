#pragma warning disable 1591

namespace PluginValsaNo.valsano {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class AuthChannelManager {
        private string chmgr_loginField;
        
        private string chmgr_keyField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string chmgr_login {
            get {
                return this.chmgr_loginField;
            }
            set {
                this.chmgr_loginField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string chmgr_key {
            get {
                return this.chmgr_keyField;
            }
            set {
                this.chmgr_keyField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setPreorderConfirmationReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OperationInfo operation_infoField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OperationInfo operation_info {
            get {
                return this.operation_infoField;
            }
            set {
                this.operation_infoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class ErrorType {
        private string err_codeField;
        
        private string err_descriptionField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string err_code {
            get {
                return this.err_codeField;
            }
            set {
                this.err_codeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string err_description {
            get {
                return this.err_descriptionField;
            }
            set {
                this.err_descriptionField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class OperationInfo {
        private int inserts_cntField;
        
        private int updates_cntField;
        
        public int inserts_cnt {
            get {
                return this.inserts_cntField;
            }
            set {
                this.inserts_cntField = value;
            }
        }
        
        public int updates_cnt {
            get {
                return this.updates_cntField;
            }
            set {
                this.updates_cntField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setPreorderConfirmationParams {
        private int ord_idField;
        
        private bool statusField;
        
        public int ord_id {
            get {
                return this.ord_idField;
            }
            set {
                this.ord_idField = value;
            }
        }
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class getOrderReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OrderType orderField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OrderType order {
            get {
                return this.orderField;
            }
            set {
                this.orderField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class OrderType {
        private int ord_idField;
        
        private int o_idField;
        
        private bool ord_statusField;
        
        private int ord_created_tsField;
        
        private int ord_date_from_tsField;
        
        private int ord_date_to_tsField;
        
        private float ord_total_priceField;
        
        private string cu_symbolField;
        
        private string ord_firstnameField;
        
        private string ord_lastnameField;
        
        private bool ord_is_preorderField;
        
        private bool ord_user_canceledField;
        
        private bool ord_object_canceledField;
        
        private bool ord_preorder_confirmedField;
        
        private int ord_preorder_time_confirmed_tsField;
        
        private OrderRoomType[] roomsField;
        
        public int ord_id {
            get {
                return this.ord_idField;
            }
            set {
                this.ord_idField = value;
            }
        }
        
        public int o_id {
            get {
                return this.o_idField;
            }
            set {
                this.o_idField = value;
            }
        }
        
        public bool ord_status {
            get {
                return this.ord_statusField;
            }
            set {
                this.ord_statusField = value;
            }
        }
        
        public int ord_created_ts {
            get {
                return this.ord_created_tsField;
            }
            set {
                this.ord_created_tsField = value;
            }
        }
        
        public int ord_date_from_ts {
            get {
                return this.ord_date_from_tsField;
            }
            set {
                this.ord_date_from_tsField = value;
            }
        }
        
        public int ord_date_to_ts {
            get {
                return this.ord_date_to_tsField;
            }
            set {
                this.ord_date_to_tsField = value;
            }
        }
        
        public float ord_total_price {
            get {
                return this.ord_total_priceField;
            }
            set {
                this.ord_total_priceField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string cu_symbol {
            get {
                return this.cu_symbolField;
            }
            set {
                this.cu_symbolField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string ord_firstname {
            get {
                return this.ord_firstnameField;
            }
            set {
                this.ord_firstnameField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string ord_lastname {
            get {
                return this.ord_lastnameField;
            }
            set {
                this.ord_lastnameField = value;
            }
        }
        
        public bool ord_is_preorder {
            get {
                return this.ord_is_preorderField;
            }
            set {
                this.ord_is_preorderField = value;
            }
        }
        
        public bool ord_user_canceled {
            get {
                return this.ord_user_canceledField;
            }
            set {
                this.ord_user_canceledField = value;
            }
        }
        
        public bool ord_object_canceled {
            get {
                return this.ord_object_canceledField;
            }
            set {
                this.ord_object_canceledField = value;
            }
        }
        
        public bool ord_preorder_confirmed {
            get {
                return this.ord_preorder_confirmedField;
            }
            set {
                this.ord_preorder_confirmedField = value;
            }
        }
        
        public int ord_preorder_time_confirmed_ts {
            get {
                return this.ord_preorder_time_confirmed_tsField;
            }
            set {
                this.ord_preorder_time_confirmed_tsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public OrderRoomType[] rooms {
            get {
                return this.roomsField;
            }
            set {
                this.roomsField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class OrderRoomType {
        private int vr_idField;
        
        private int rp_idField;
        
        private int ordr_room_cntField;
        
        private int ordr_adults_cntField;
        
        private int ordr_childs_cntField;
        
        private int[] ordr_childs_agesField;
        
        public int vr_id {
            get {
                return this.vr_idField;
            }
            set {
                this.vr_idField = value;
            }
        }
        
        public int rp_id {
            get {
                return this.rp_idField;
            }
            set {
                this.rp_idField = value;
            }
        }
        
        public int ordr_room_cnt {
            get {
                return this.ordr_room_cntField;
            }
            set {
                this.ordr_room_cntField = value;
            }
        }
        
        public int ordr_adults_cnt {
            get {
                return this.ordr_adults_cntField;
            }
            set {
                this.ordr_adults_cntField = value;
            }
        }
        
        public int ordr_childs_cnt {
            get {
                return this.ordr_childs_cntField;
            }
            set {
                this.ordr_childs_cntField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public int[] ordr_childs_ages {
            get {
                return this.ordr_childs_agesField;
            }
            set {
                this.ordr_childs_agesField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class getOrderParams {
        private int ord_idField;
        
        public int ord_id {
            get {
                return this.ord_idField;
            }
            set {
                this.ord_idField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class getOrdersReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OrderType[] ordersField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OrderType[] orders {
            get {
                return this.ordersField;
            }
            set {
                this.ordersField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class getOrdersParams {
        private int o_idField;
        
        private System.Nullable<bool> only_actualField;
        
        private System.Nullable<bool> ord_statusField;
        
        private System.Nullable<bool> ord_preorder_confirmedField;
        
        private System.Nullable<bool> with_detailsField;
        
        public int o_id {
            get {
                return this.o_idField;
            }
            set {
                this.o_idField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<bool> only_actual {
            get {
                return this.only_actualField;
            }
            set {
                this.only_actualField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<bool> ord_status {
            get {
                return this.ord_statusField;
            }
            set {
                this.ord_statusField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<bool> ord_preorder_confirmed {
            get {
                return this.ord_preorder_confirmedField;
            }
            set {
                this.ord_preorder_confirmedField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<bool> with_details {
            get {
                return this.with_detailsField;
            }
            set {
                this.with_detailsField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setCloseToDepartureReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OperationInfo operation_infoField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OperationInfo operation_info {
            get {
                return this.operation_infoField;
            }
            set {
                this.operation_infoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setCloseToDepartureParams {
        private int vr_idField;
        
        private int rp_idField;
        
        private DateRange pr_date_rangeField;
        
        private bool pr_closed_departureField;
        
        public int vr_id {
            get {
                return this.vr_idField;
            }
            set {
                this.vr_idField = value;
            }
        }
        
        public int rp_id {
            get {
                return this.rp_idField;
            }
            set {
                this.rp_idField = value;
            }
        }
        
        public DateRange pr_date_range {
            get {
                return this.pr_date_rangeField;
            }
            set {
                this.pr_date_rangeField = value;
            }
        }
        
        public bool pr_closed_departure {
            get {
                return this.pr_closed_departureField;
            }
            set {
                this.pr_closed_departureField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class DateRange {
        private int start_tsField;
        
        private int stop_tsField;
        
        public int start_ts {
            get {
                return this.start_tsField;
            }
            set {
                this.start_tsField = value;
            }
        }
        
        public int stop_ts {
            get {
                return this.stop_tsField;
            }
            set {
                this.stop_tsField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setCloseToArrivalReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OperationInfo operation_infoField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OperationInfo operation_info {
            get {
                return this.operation_infoField;
            }
            set {
                this.operation_infoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setCloseToArrivalParams {
        private int vr_idField;
        
        private int rp_idField;
        
        private DateRange pr_date_rangeField;
        
        private bool pr_closed_arrivalField;
        
        public int vr_id {
            get {
                return this.vr_idField;
            }
            set {
                this.vr_idField = value;
            }
        }
        
        public int rp_id {
            get {
                return this.rp_idField;
            }
            set {
                this.rp_idField = value;
            }
        }
        
        public DateRange pr_date_range {
            get {
                return this.pr_date_rangeField;
            }
            set {
                this.pr_date_rangeField = value;
            }
        }
        
        public bool pr_closed_arrival {
            get {
                return this.pr_closed_arrivalField;
            }
            set {
                this.pr_closed_arrivalField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setRateplanReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OperationInfo operation_infoField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OperationInfo operation_info {
            get {
                return this.operation_infoField;
            }
            set {
                this.operation_infoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setRateplanParams {
        private int rp_idField;
        
        private DateRange[] rp_termsField;
        
        private bool rp_statusField;
        
        private System.Nullable<int> rp_stay_minField;
        
        private System.Nullable<int> rp_stay_maxField;
        
        private System.Nullable<int> rp_release_day_minField;
        
        private System.Nullable<int> rp_release_day_maxField;
        
        private int rp_avail_dowField;
        
        private bool rp_can_cancelField;
        
        private int rp_days_cancel_no_costField;
        
        private int rp_order_keep_hoursField;
        
        public int rp_id {
            get {
                return this.rp_idField;
            }
            set {
                this.rp_idField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public DateRange[] rp_terms {
            get {
                return this.rp_termsField;
            }
            set {
                this.rp_termsField = value;
            }
        }
        
        public bool rp_status {
            get {
                return this.rp_statusField;
            }
            set {
                this.rp_statusField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> rp_stay_min {
            get {
                return this.rp_stay_minField;
            }
            set {
                this.rp_stay_minField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> rp_stay_max {
            get {
                return this.rp_stay_maxField;
            }
            set {
                this.rp_stay_maxField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> rp_release_day_min {
            get {
                return this.rp_release_day_minField;
            }
            set {
                this.rp_release_day_minField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> rp_release_day_max {
            get {
                return this.rp_release_day_maxField;
            }
            set {
                this.rp_release_day_maxField = value;
            }
        }
        
        public int rp_avail_dow {
            get {
                return this.rp_avail_dowField;
            }
            set {
                this.rp_avail_dowField = value;
            }
        }
        
        public bool rp_can_cancel {
            get {
                return this.rp_can_cancelField;
            }
            set {
                this.rp_can_cancelField = value;
            }
        }
        
        public int rp_days_cancel_no_cost {
            get {
                return this.rp_days_cancel_no_costField;
            }
            set {
                this.rp_days_cancel_no_costField = value;
            }
        }
        
        public int rp_order_keep_hours {
            get {
                return this.rp_order_keep_hoursField;
            }
            set {
                this.rp_order_keep_hoursField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setAllReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OperationInfo operation_infoField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OperationInfo operation_info {
            get {
                return this.operation_infoField;
            }
            set {
                this.operation_infoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setAllParams {
        private int vr_idField;
        
        private int rp_idField;
        
        private DateRange pr_date_rangeField;
        
        private System.Nullable<float> pr_priceField;
        
        private int pr_allotmentField;
        
        private bool pr_statusField;
        
        private System.Nullable<int> pr_stay_minField;
        
        private System.Nullable<int> pr_stay_maxField;
        
        private System.Nullable<int> pr_release_day_minField;
        
        private System.Nullable<int> pr_release_day_maxField;
        
        public int vr_id {
            get {
                return this.vr_idField;
            }
            set {
                this.vr_idField = value;
            }
        }
        
        public int rp_id {
            get {
                return this.rp_idField;
            }
            set {
                this.rp_idField = value;
            }
        }
        
        public DateRange pr_date_range {
            get {
                return this.pr_date_rangeField;
            }
            set {
                this.pr_date_rangeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<float> pr_price {
            get {
                return this.pr_priceField;
            }
            set {
                this.pr_priceField = value;
            }
        }
        
        public int pr_allotment {
            get {
                return this.pr_allotmentField;
            }
            set {
                this.pr_allotmentField = value;
            }
        }
        
        public bool pr_status {
            get {
                return this.pr_statusField;
            }
            set {
                this.pr_statusField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> pr_stay_min {
            get {
                return this.pr_stay_minField;
            }
            set {
                this.pr_stay_minField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> pr_stay_max {
            get {
                return this.pr_stay_maxField;
            }
            set {
                this.pr_stay_maxField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> pr_release_day_min {
            get {
                return this.pr_release_day_minField;
            }
            set {
                this.pr_release_day_minField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> pr_release_day_max {
            get {
                return this.pr_release_day_maxField;
            }
            set {
                this.pr_release_day_maxField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setMinMaxReleaseDayReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OperationInfo operation_infoField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OperationInfo operation_info {
            get {
                return this.operation_infoField;
            }
            set {
                this.operation_infoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setMinMaxReleaseDayParams {
        private int vr_idField;
        
        private int rp_idField;
        
        private DateRange pr_date_rangeField;
        
        private System.Nullable<int> pr_release_day_minField;
        
        private System.Nullable<int> pr_release_day_maxField;
        
        public int vr_id {
            get {
                return this.vr_idField;
            }
            set {
                this.vr_idField = value;
            }
        }
        
        public int rp_id {
            get {
                return this.rp_idField;
            }
            set {
                this.rp_idField = value;
            }
        }
        
        public DateRange pr_date_range {
            get {
                return this.pr_date_rangeField;
            }
            set {
                this.pr_date_rangeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> pr_release_day_min {
            get {
                return this.pr_release_day_minField;
            }
            set {
                this.pr_release_day_minField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> pr_release_day_max {
            get {
                return this.pr_release_day_maxField;
            }
            set {
                this.pr_release_day_maxField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setMinMaxStayParamsReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OperationInfo operation_infoField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OperationInfo operation_info {
            get {
                return this.operation_infoField;
            }
            set {
                this.operation_infoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setMinMaxStayParamsParams {
        private int vr_idField;
        
        private int rp_idField;
        
        private DateRange pr_date_rangeField;
        
        private System.Nullable<int> pr_stay_minField;
        
        private System.Nullable<int> pr_stay_maxField;
        
        public int vr_id {
            get {
                return this.vr_idField;
            }
            set {
                this.vr_idField = value;
            }
        }
        
        public int rp_id {
            get {
                return this.rp_idField;
            }
            set {
                this.rp_idField = value;
            }
        }
        
        public DateRange pr_date_range {
            get {
                return this.pr_date_rangeField;
            }
            set {
                this.pr_date_rangeField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> pr_stay_min {
            get {
                return this.pr_stay_minField;
            }
            set {
                this.pr_stay_minField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<int> pr_stay_max {
            get {
                return this.pr_stay_maxField;
            }
            set {
                this.pr_stay_maxField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setAvailabilityReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OperationInfo operation_infoField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OperationInfo operation_info {
            get {
                return this.operation_infoField;
            }
            set {
                this.operation_infoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setAvailabilityParams {
        private int vr_idField;
        
        private int rp_idField;
        
        private DateRange pr_date_rangeField;
        
        private bool pr_statusField;
        
        public int vr_id {
            get {
                return this.vr_idField;
            }
            set {
                this.vr_idField = value;
            }
        }
        
        public int rp_id {
            get {
                return this.rp_idField;
            }
            set {
                this.rp_idField = value;
            }
        }
        
        public DateRange pr_date_range {
            get {
                return this.pr_date_rangeField;
            }
            set {
                this.pr_date_rangeField = value;
            }
        }
        
        public bool pr_status {
            get {
                return this.pr_statusField;
            }
            set {
                this.pr_statusField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setAllotmentReturn {
        private bool statusField;
        
        private ErrorType[] errorsField;
        
        private OperationInfo operation_infoField;
        
        public bool status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public ErrorType[] errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        public OperationInfo operation_info {
            get {
                return this.operation_infoField;
            }
            set {
                this.operation_infoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.79.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="XmlServices")]
    public class setAllotmentParams {
        private int vr_idField;
        
        private int rp_idField;
        
        private DateRange pr_date_rangeField;
        
        private int pr_allotmentField;
        
        public int vr_id {
            get {
                return this.vr_idField;
            }
            set {
                this.vr_idField = value;
            }
        }
        
        public int rp_id {
            get {
                return this.rp_idField;
            }
            set {
                this.rp_idField = value;
            }
        }
        
        public DateRange pr_date_range {
            get {
                return this.pr_date_rangeField;
            }
            set {
                this.pr_date_rangeField = value;
            }
        }
        
        public int pr_allotment {
            get {
                return this.pr_allotmentField;
            }
            set {
                this.pr_allotmentField = value;
            }
        }
    }
}
