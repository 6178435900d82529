namespace SyveTor.StringTables {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DialogsText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DialogsText() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyveTor.StringTables.DialogsText", typeof(DialogsText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BACnet&apos;Eye ist eine kostenpflichtige Software, deren Funktionalität in allen Lizenz-Editionen größtenteils identisch sind. Wie auch in der Testversion und der
        ///demo-Edition unterscheiden sich die
        ///Lizenzen hauptsächlich in der Anzahl der Geräte, die importiert werden können. Alle Lizenzen enthalten Support und Updates für BACnet`Eye innerhalb des Gültigkeitszeitraums.
        ///Die Lizenz-Edition bestimmt auch, ob einige Spezialreports zur Verfügung stehen oder nicht.
        ///.
        /// </summary>
        public static string AboutDialogFloatingLicense {
            get {
                return ResourceManager.GetString("AboutDialogFloatingLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge mit der Vertriebsangabe.
        /// </summary>
        public static string AboutDialogLicense {
            get {
                return ResourceManager.GetString("AboutDialogLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die. Lizenziert für:.
        /// </summary>
        public static string AboutDialogLicensedFor {
            get {
                return ResourceManager.GetString("AboutDialogLicensedFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diese Firmenlizenz hat eine Laufzeit bis:.
        /// </summary>
        public static string AboutDialogLicensedUntil {
            get {
                return ResourceManager.GetString("AboutDialogLicensedUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unlimited.
        /// </summary>
        public static string AboutDialogLicenseUnlimited {
            get {
                return ResourceManager.GetString("AboutDialogLicenseUnlimited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BACnet&apos;Eye ist eine kostenpflichtige Software, deren Funktionalität in allen Lizenz-Editionen größtenteils identisch sind. Wie auch in der Testversion und der
        ///demo-Edition unterscheiden sich die
        ///Lizenzen hauptsächlich in der Anzahl der Geräte, die importiert werden können. Alle Lizenzen enthalten Support und Updates für BACnet`Eye innerhalb des Gültigkeitszeitraums.
        ///Die Lizenz-Edition bestimmt auch, ob einige Spezialreports zur Verfügung stehen oder nicht.
        ///.
        /// </summary>
        public static string AboutDialogPersonalLicense {
            get {
                return ResourceManager.GetString("AboutDialogPersonalLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK.
        /// </summary>
        public static string BUTTON_ACCEPT {
            get {
                return ResourceManager.GetString("BUTTON_ACCEPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen.
        /// </summary>
        public static string BUTTON_CANCEL {
            get {
                return ResourceManager.GetString("BUTTON_CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schließen.
        /// </summary>
        public static string BUTTON_CLOSE {
            get {
                return ResourceManager.GetString("BUTTON_CLOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Löschen.
        /// </summary>
        public static string BUTTON_DELETE {
            get {
                return ResourceManager.GetString("BUTTON_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bearbeiten.
        /// </summary>
        public static string BUTTON_EDIT {
            get {
                return ResourceManager.GetString("BUTTON_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Log.
        /// </summary>
        public static string BUTTON_LOG {
            get {
                return ResourceManager.GetString("BUTTON_LOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neu.
        /// </summary>
        public static string BUTTON_NEW {
            get {
                return ResourceManager.GetString("BUTTON_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nein.
        /// </summary>
        public static string BUTTON_NO {
            get {
                return ResourceManager.GetString("BUTTON_NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK.
        /// </summary>
        public static string BUTTON_OK {
            get {
                return ResourceManager.GetString("BUTTON_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suchen.
        /// </summary>
        public static string BUTTON_SEARCH {
            get {
                return ResourceManager.GetString("BUTTON_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ja.
        /// </summary>
        public static string BUTTON_YES {
            get {
                return ResourceManager.GetString("BUTTON_YES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt; BACnet-Object &gt;.
        /// </summary>
        public static string DetailViewBACnet_____BACnet_Object {
            get {
                return ResourceManager.GetString("DetailViewBACnet_???_BACnet_Object", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die - BACnet-Object.
        /// </summary>
        public static string DetailViewBACnet__BACnet_Object {
            get {
                return ResourceManager.GetString("DetailViewBACnet__BACnet_Object", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Änderungen verwerfen.
        /// </summary>
        public static string DetailViewBACnet_CaptionDismissChangesMessageBox {
            get {
                return ResourceManager.GetString("DetailViewBACnet_CaptionDismissChangesMessageBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Änderungen verwerfen?.
        /// </summary>
        public static string DetailViewBacnet_DismissChangesMessageBox {
            get {
                return ResourceManager.GetString("DetailViewBacnet_DismissChangesMessageBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Belongs to&gt;.
        /// </summary>
        public static string DetailViewBACnetAccessCredential_____Belongs_To {
            get {
                return ResourceManager.GetString("DetailViewBACnetAccessCredential_???_Belongs_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;?&gt; ThreatLevel.
        /// </summary>
        public static string DetailViewBACnetAccessPoint_____ThreatLevel {
            get {
                return ResourceManager.GetString("DetailViewBACnetAccessPoint_???_ThreatLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Proprietäre Parameter.
        /// </summary>
        public static string DetailViewBACnetAccumulator__Proprietäre_Properties {
            get {
                return ResourceManager.GetString("DetailViewBACnetAccumulator__Proprietäre_Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Date List&gt; .
        /// </summary>
        public static string DetailViewBACnetCalendar_____Date_List {
            get {
                return ResourceManager.GetString("DetailViewBACnetCalendar_____Date_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jahr.
        /// </summary>
        public static string DetailViewBACnetCalendar_lblYear_Jahr {
            get {
                return ResourceManager.GetString("DetailViewBACnetCalendar_lblYear_Jahr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarmwerte.
        /// </summary>
        public static string DetailViewBACnetCharacterStringValue__Alarm_Values {
            get {
                return ResourceManager.GetString("DetailViewBACnetCharacterStringValue__Alarm_Values", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlerwerte.
        /// </summary>
        public static string DetailViewBACnetCharacterStringValue__Fault_Values {
            get {
                return ResourceManager.GetString("DetailViewBACnetCharacterStringValue__Fault_Values", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Configuration Files&gt;.
        /// </summary>
        public static string DetailViewBACnetDevice_____Configuration_Files {
            get {
                return ResourceManager.GetString("DetailViewBACnetDevice_???_Configuration_Files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Manual Slave Address Binding&gt;.
        /// </summary>
        public static string DetailViewBACnetDevice_____Manual_Slave_Address_Binding {
            get {
                return ResourceManager.GetString("DetailViewBACnetDevice_???_Manual_Slave_Address_Binding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Slave Address Binding&gt;.
        /// </summary>
        public static string DetailViewBACnetDevice_____Slave_Address_Binding {
            get {
                return ResourceManager.GetString("DetailViewBACnetDevice_???_Slave_Address_Binding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Structured Object List&gt;.
        /// </summary>
        public static string DetailViewBACnetDevice_____Structured_Object_List {
            get {
                return ResourceManager.GetString("DetailViewBACnetDevice_???_Structured_Object_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Vt Classes Supported&gt;.
        /// </summary>
        public static string DetailViewBACnetDevice_____Vt_Classes_Supported {
            get {
                return ResourceManager.GetString("DetailViewBACnetDevice_???_Vt_Classes_Supported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Time Synchronisation Receipients.
        /// </summary>
        public static string DetailViewBACnetDevice__Time_Synchronisation_Receipients {
            get {
                return ResourceManager.GetString("DetailViewBACnetDevice__Time_Synchronisation_Receipients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _UTC Time Synchronisation Receipients.
        /// </summary>
        public static string DetailViewBACnetDevice__UTC_Time_Synchronisation_Receipients {
            get {
                return ResourceManager.GetString("DetailViewBACnetDevice__UTC_Time_Synchronisation_Receipients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Restart Notification Recipients.
        /// </summary>
        public static string DetailViewBACnetDevice_Restart_Notification_Recipients {
            get {
                return ResourceManager.GetString("DetailViewBACnetDevice_Restart_Notification_Recipients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ereignisparameter.
        /// </summary>
        public static string DetailViewBACnetEventEnrollment_____Event_Parameters {
            get {
                return ResourceManager.GetString("DetailViewBACnetEventEnrollment_____Event_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ereignistyp.
        /// </summary>
        public static string DetailViewBACnetEventEnrollment_____Event_Type {
            get {
                return ResourceManager.GetString("DetailViewBACnetEventEnrollment_____Event_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Enable&gt; .
        /// </summary>
        public static string DetailViewBACnetEventLog_____Enable {
            get {
                return ResourceManager.GetString("DetailViewBACnetEventLog_???_Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alarmwerte.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Alarm_Values {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Alarm_Values", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gerätetyp.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____DeviceType {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____DeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Direktwertabfrage.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Direct_Reading {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Direct_Reading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlerwerte.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Fault_Values {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Fault_Values", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LifeSafety Alarmwerte.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Life_Safety_Alarm_Values {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Life_Safety_Alarm_Values", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wartung erforderlich.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Maintenance_Required {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Maintenance_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Member Of&gt; .
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Member_Of {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Member_Of", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Mo&gt; d.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Mode {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Operational Expected&gt; .
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Operation_Expected {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Operation_Expected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Setting&gt;.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Setting {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Silenced&gt; .
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Silenced {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Silenced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Tracking Value&gt; .
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint_____Tracking_Value {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint_____Tracking_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Accepted Modes&gt;.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyPoint__Accepted_Modes {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyPoint__Accepted_Modes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wartung erforderlich.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyZone_____Maintenance_Required {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyZone_____Maintenance_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Mo&gt; d.
        /// </summary>
        public static string DetailViewBACnetLifeSafetyZone_____Mode {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyZone_____Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Operational Expected&gt; .
        /// </summary>
        public static string DetailViewBACnetLifeSafetyZone_____Operation_Expected {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyZone_____Operation_Expected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Silenced&gt; .
        /// </summary>
        public static string DetailViewBACnetLifeSafetyZone_____Silenced {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyZone_____Silenced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Tracking Value&gt; .
        /// </summary>
        public static string DetailViewBACnetLifeSafetyZone_____Tracking_Value {
            get {
                return ResourceManager.GetString("DetailViewBACnetLifeSafetyZone_____Tracking_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktueller Verbrauch.
        /// </summary>
        public static string DetailViewBACnetLoadControl_____Actual_Shed_Level {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoadControl_____Actual_Shed_Level", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Duty Window&gt; .
        /// </summary>
        public static string DetailViewBACnetLoadControl_____Duty_Window {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoadControl_____Duty_Window", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Enable&gt; .
        /// </summary>
        public static string DetailViewBACnetLoadControl_____Enable {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoadControl_____Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erwarteter Verbrauch.
        /// </summary>
        public static string DetailViewBACnetLoadControl_____Expected_Shed_Level {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoadControl_____Expected_Shed_Level", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Full Duty Baseline&gt;.
        /// </summary>
        public static string DetailViewBACnetLoadControl_____Full_Duty_Baseline {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoadControl_____Full_Duty_Baseline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gewünschter Verbrauch.
        /// </summary>
        public static string DetailViewBACnetLoadControl_____Requested_Shed_Level {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoadControl_____Requested_Shed_Level", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Shed Duration&gt;.
        /// </summary>
        public static string DetailViewBACnetLoadControl_____Shed_Duration {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoadControl_____Shed_Duration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Start Time&gt; .
        /// </summary>
        public static string DetailViewBACnetLoadControl_____Start_Time {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoadControl_____Start_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;State Description&gt;.
        /// </summary>
        public static string DetailViewBACnetLoadControl_____State_Description {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoadControl_____State_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktion.
        /// </summary>
        public static string DetailViewBACnetLoop_____Action {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bias.
        /// </summary>
        public static string DetailViewBACnetLoop_____Bias {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Bias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesteuerte Variable Peer.
        /// </summary>
        public static string DetailViewBACnetLoop_____Controlled_Variable_Reference {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Controlled_Variable_Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesteuerte Variable Einheit.
        /// </summary>
        public static string DetailViewBACnetLoop_____Controlled_Variable_Units {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Controlled_Variable_Units", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesteuerte Variable Wert.
        /// </summary>
        public static string DetailViewBACnetLoop_____Controlled_Variable_Value {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Controlled_Variable_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Derivative constant.
        /// </summary>
        public static string DetailViewBACnetLoop_____Derivative_Constant {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Derivative_Constant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einheit der Derivative constant.
        /// </summary>
        public static string DetailViewBACnetLoop_____Derivative_Constant_Units {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Derivative_Constant_Units", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Error Limit&gt; .
        /// </summary>
        public static string DetailViewBACnetLoop_____Error_Limit {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Error_Limit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Integral Constant&gt;.
        /// </summary>
        public static string DetailViewBACnetLoop_____Integral_Constant {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Integral_Constant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Integral Constant Units&gt;.
        /// </summary>
        public static string DetailViewBACnetLoop_____Integral_Constant_Units {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Integral_Constant_Units", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manipulierte Variable Peer.
        /// </summary>
        public static string DetailViewBACnetLoop_____Manipulated_Variable_Reference {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Manipulated_Variable_Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Maximale Regelwerte.
        /// </summary>
        public static string DetailViewBACnetLoop_____Maximum_Output {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Maximum_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Minimale Regelwerte.
        /// </summary>
        public static string DetailViewBACnetLoop_____Minimum_Output {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Minimum_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einheit der Regelwerte.
        /// </summary>
        public static string DetailViewBACnetLoop_____Output_Units {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Output_Units", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Priorität.
        /// </summary>
        public static string DetailViewBACnetLoop_____Priority_for_Writing {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Priority_for_Writing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Proportional Constant&gt;.
        /// </summary>
        public static string DetailViewBACnetLoop_____Proportional_Constant {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Proportional_Constant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Proportional Constant Units&gt;.
        /// </summary>
        public static string DetailViewBACnetLoop_____Proportional_Constant_Units {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Proportional_Constant_Units", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollwert.
        /// </summary>
        public static string DetailViewBACnetLoop_____Setpoint {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Setpoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollwertquelle.
        /// </summary>
        public static string DetailViewBACnetLoop_____Setpoint_Reference {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Setpoint_Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Update Interval&gt;.
        /// </summary>
        public static string DetailViewBACnetLoop_____Update_Interval {
            get {
                return ResourceManager.GetString("DetailViewBACnetLoop_____Update_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Base Device Security Policy&gt; .
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Base_Device_Security_Policy {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Base_Device_Security_Policy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Distribution Key Revision&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Distribution_Key_Revision {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Distribution_Key_Revision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Do Not Hide&gt; .
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Do_Not_Hide {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Do_Not_Hide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Key Set 1&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Key_Set_1 {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Key_Set_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Key Set 2&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Key_Set_2 {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Key_Set_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Last Key Server&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Last_Key_Server {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Last_Key_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Network Access Security Policies&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Network_Access_Security_Policies {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Network_Access_Security_Policies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Packet Reorder Time&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Packet_Reorder_Time {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Packet_Reorder_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Security PDU Timeout&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Security_PDU_Timeout {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Security_PDU_Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Security Time Window&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Security_Time_Window {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Security_Time_Window", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Supported Security Algorithms&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Supported_Security_Algorithms {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Supported_Security_Algorithms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Update Key Set Timeout&gt;.
        /// </summary>
        public static string DetailViewBACnetNetworkSecurity_____Update_Key_Set_Timeout {
            get {
                return ResourceManager.GetString("DetailViewBACnetNetworkSecurity_____Update_Key_Set_Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ack erforderlich.
        /// </summary>
        public static string DetailViewBACnetNotificationClass_____ack_required {
            get {
                return ResourceManager.GetString("DetailViewBACnetNotificationClass_____ack_required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Ack Required To Fault&gt;.
        /// </summary>
        public static string DetailViewBACnetNotificationClass_____Ack_Required_To_Fault {
            get {
                return ResourceManager.GetString("DetailViewBACnetNotificationClass_____Ack_Required_To_Fault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Ack Required To Normal&gt;.
        /// </summary>
        public static string DetailViewBACnetNotificationClass_____Ack_Required_To_Normal {
            get {
                return ResourceManager.GetString("DetailViewBACnetNotificationClass_____Ack_Required_To_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Ack Required To OffNormal&gt;.
        /// </summary>
        public static string DetailViewBACnetNotificationClass_____Ack_Required_To_Off_Normal {
            get {
                return ResourceManager.GetString("DetailViewBACnetNotificationClass_____Ack_Required_To_Off_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Prioritäten.
        /// </summary>
        public static string DetailViewBACnetNotificationClass_____Priority {
            get {
                return ResourceManager.GetString("DetailViewBACnetNotificationClass_____Priority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Störung priorisieren.
        /// </summary>
        public static string DetailViewBACnetNotificationClass_____Priority_To_Fault {
            get {
                return ResourceManager.GetString("DetailViewBACnetNotificationClass_____Priority_To_Fault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Normal priorisieren.
        /// </summary>
        public static string DetailViewBACnetNotificationClass_____Priority_To_Normal {
            get {
                return ResourceManager.GetString("DetailViewBACnetNotificationClass_____Priority_To_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abnormal priorisieren.
        /// </summary>
        public static string DetailViewBACnetNotificationClass_____Priority_To_Off_Normal {
            get {
                return ResourceManager.GetString("DetailViewBACnetNotificationClass_____Priority_To_Off_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Empfängerliste.
        /// </summary>
        public static string DetailViewBACnetNotificationClass_____Recipient_List {
            get {
                return ResourceManager.GetString("DetailViewBACnetNotificationClass_____Recipient_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Description Of Halt&gt;.
        /// </summary>
        public static string DetailViewBACnetProgram_____Description_For_Halt {
            get {
                return ResourceManager.GetString("DetailViewBACnetProgram_____Description_For_Halt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Instance Of&gt;.
        /// </summary>
        public static string DetailViewBACnetProgram_____Instance_Of {
            get {
                return ResourceManager.GetString("DetailViewBACnetProgram_____Instance_Of", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Program Change&gt;.
        /// </summary>
        public static string DetailViewBACnetProgram_____Program_Change {
            get {
                return ResourceManager.GetString("DetailViewBACnetProgram_____Program_Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Program Location&gt;.
        /// </summary>
        public static string DetailViewBACnetProgram_____Program_Location {
            get {
                return ResourceManager.GetString("DetailViewBACnetProgram_____Program_Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Program State&gt;.
        /// </summary>
        public static string DetailViewBACnetProgram_____Program_State {
            get {
                return ResourceManager.GetString("DetailViewBACnetProgram_____Program_State", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Reason Of Halt&gt;.
        /// </summary>
        public static string DetailViewBACnetProgram_____Reason_For_Halt {
            get {
                return ResourceManager.GetString("DetailViewBACnetProgram_____Reason_For_Halt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Änderungswert.
        /// </summary>
        public static string DetailViewBACnetPulseConverter_____Adjust_Value {
            get {
                return ResourceManager.GetString("DetailViewBACnetPulseConverter_____Adjust_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Count&gt;.
        /// </summary>
        public static string DetailViewBACnetPulseConverter_____Count {
            get {
                return ResourceManager.GetString("DetailViewBACnetPulseConverter_____Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Count bevore Change&gt;.
        /// </summary>
        public static string DetailViewBACnetPulseConverter_____Count_Before_Change {
            get {
                return ResourceManager.GetString("DetailViewBACnetPulseConverter_____Count_Before_Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Änderungszeitpunkt.
        /// </summary>
        public static string DetailViewBACnetPulseConverter_____Count_Change_Time {
            get {
                return ResourceManager.GetString("DetailViewBACnetPulseConverter_____Count_Change_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Cov Period&gt;.
        /// </summary>
        public static string DetailViewBACnetPulseConverter_____CovPeriod {
            get {
                return ResourceManager.GetString("DetailViewBACnetPulseConverter_____CovPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Input Reference&gt;.
        /// </summary>
        public static string DetailViewBACnetPulseConverter_____Input_Reference {
            get {
                return ResourceManager.GetString("DetailViewBACnetPulseConverter_____Input_Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Scale Factor&gt;.
        /// </summary>
        public static string DetailViewBACnetPulseConverter_____Scale_Factor {
            get {
                return ResourceManager.GetString("DetailViewBACnetPulseConverter_____Scale_Factor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Node Subtype&gt;.
        /// </summary>
        public static string DetailViewBACnetStructuredView_____Node_Subtype {
            get {
                return ResourceManager.GetString("DetailViewBACnetStructuredView_____Node_Subtype", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Node Type&gt;.
        /// </summary>
        public static string DetailViewBACnetStructuredView_____Node_Type {
            get {
                return ResourceManager.GetString("DetailViewBACnetStructuredView_____Node_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Subordinate Annotations&gt;.
        /// </summary>
        public static string DetailViewBACnetStructuredView_____Subordinate_Annotations {
            get {
                return ResourceManager.GetString("DetailViewBACnetStructuredView_____Subordinate_Annotations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Subordinate List&gt;.
        /// </summary>
        public static string DetailViewBACnetStructuredView_____Subordinate_List {
            get {
                return ResourceManager.GetString("DetailViewBACnetStructuredView_____Subordinate_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Align Intervals&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Align_Intervals {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Align_Intervals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Data Storage Size&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Buffer_Size {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Buffer_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Client COV Increment.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Client_COV_Increment {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Client_COV_Increment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;COV Resubscription Interval&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____COV_Resubscription_Interval {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____COV_Resubscription_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Enable&gt; .
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Enable {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Interval Offset&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Interval_Offset {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Interval_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Last Notify Record&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Last_Notify_Record {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Last_Notify_Record", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Log Buffer.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Log_Buffer {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Log_Buffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Log Device Object Property&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Log_Device_Object_Property {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Log_Device_Object_Property", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Log Interval&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Log_Interval {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Log_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Logging Type&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Logging_Type {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Logging_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Notification Threshold&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Notification_Threshold {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Notification_Threshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Record Count&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Record_Count {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Record_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Records Since Notifications&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Records_Since_Notification {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Records_Since_Notification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Start Time&gt; .
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Start_Time {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Start_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Stop Time&gt; .
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Stop_Time {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Stop_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Stop When Full&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Stop_When_Full {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Stop_When_Full", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;Total Record Count&gt;.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Total_Record_Count {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Total_Record_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisierung.
        /// </summary>
        public static string DetailViewBACnetTrendlog_____Trigger {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog_____Trigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trend Log Beschreibung akquirieren.
        /// </summary>
        public static string DetailViewBACnetTrendlog__TrendLog_Buffer_auslesen {
            get {
                return ResourceManager.GetString("DetailViewBACnetTrendlog__TrendLog_Buffer_auslesen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gerät wurde nicht gefunden.
        /// </summary>
        public static string DeviceNotFound {
            get {
                return ResourceManager.GetString("DeviceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BACnet-Netz.
        /// </summary>
        public static string DevicesTreeBACnet_DevicesTreeBACnet_Netz {
            get {
                return ResourceManager.GetString("DevicesTreeBACnet_DevicesTreeBACnet_Netz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gerät.
        /// </summary>
        public static string DeviceTreeControllerBACnet_ChangeSelectedDevice_Gerät_ {
            get {
                return ResourceManager.GetString("DeviceTreeControllerBACnet_ChangeSelectedDevice_Gerät_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netzwerk.
        /// </summary>
        public static string DeviceTreeControllerBACnet_ColumnViewSelectedNetworkChange_Netzwerk_ {
            get {
                return ResourceManager.GetString("DeviceTreeControllerBACnet_ColumnViewSelectedNetworkChange_Netzwerk_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Netzwerke.
        /// </summary>
        public static string DeviceTreeControllerBACnet_DeviceTreeControllerBACnet_Alle_Netzwerke {
            get {
                return ResourceManager.GetString("DeviceTreeControllerBACnet_DeviceTreeControllerBACnet_Alle_Netzwerke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;EDE Datei exportieren&gt; .
        /// </summary>
        public static string EDE_Datei_exportieren {
            get {
                return ResourceManager.GetString("EDE_Datei_exportieren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ANSI.
        /// </summary>
        public static string EDEExport_____ANSI {
            get {
                return ResourceManager.GetString("EDEExport_____ANSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geräte importieren.
        /// </summary>
        public static string EDEExport_____Devices_ {
            get {
                return ResourceManager.GetString("EDEExport_____Devices_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export.
        /// </summary>
        public static string EDEExport_____Export {
            get {
                return ResourceManager.GetString("EDEExport_____Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Importieren.
        /// </summary>
        public static string EDEExport_____Importieren {
            get {
                return ResourceManager.GetString("EDEExport_____Importieren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeichensatz.
        /// </summary>
        public static string EDEExport_____Kodierung {
            get {
                return ResourceManager.GetString("EDEExport_____Kodierung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Komma.
        /// </summary>
        public static string EDEExport_____Komma____ {
            get {
                return ResourceManager.GetString("EDEExport_____Komma____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schließen.
        /// </summary>
        public static string EDEExport_____Schließen {
            get {
                return ResourceManager.GetString("EDEExport_____Schließen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Semikolon.
        /// </summary>
        public static string EDEExport_____Semikolon____ {
            get {
                return ResourceManager.GetString("EDEExport_____Semikolon____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tab.
        /// </summary>
        public static string EDEExport_____Tab {
            get {
                return ResourceManager.GetString("EDEExport_____Tab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trennzeichen.
        /// </summary>
        public static string EDEExport_____Trennzeichen {
            get {
                return ResourceManager.GetString("EDEExport_____Trennzeichen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UTF-8.
        /// </summary>
        public static string EDEExport_____UTF_8 {
            get {
                return ResourceManager.GetString("EDEExport_____UTF_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Dateien existieren schon! Sollen Sie überschrieben werden?.
        /// </summary>
        public static string EDEExport_CheckIfFileExists_Die_Dateien_existieren_schon__Sollen_Sie_überschrieben_werden_ {
            get {
                return ResourceManager.GetString("EDEExport_CheckIfFileExists_Die_Dateien_existieren_schon__Sollen_Sie_überschrieben_werden_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EDE-Dateien (*.csv)|*.csv.
        /// </summary>
        public static string EDEExport_StartImport_EDE_Dateien____CSV____CSV {
            get {
                return ResourceManager.GetString("EDEExport_StartImport_EDE_Dateien____CSV____CSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Erstellung der EDE Datei wurde erfolgreich abgeschlossen.
        /// </summary>
        public static string EDEExport_WriteEdeFile_Die_Erstellung_der_EDE_Datei_wurde_erfolgreich_abgeschlossen_ {
            get {
                return ResourceManager.GetString("EDEExport_WriteEdeFile_Die_Erstellung_der_EDE_Datei_wurde_erfolgreich_abgeschlossen_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es sind keine BACnet Datenpunkte in den ausgewählten Geräten vorhanden.
        /// </summary>
        public static string EDEExport_WriteEdeFile_Es_sind_keine_BACnet_Datenpunkte_in_den_ausgewählten_Geräten_vorhanden_ {
            get {
                return ResourceManager.GetString("EDEExport_WriteEdeFile_Es_sind_keine_BACnet_Datenpunkte_in_den_ausgewählten_Geräten_vorhanden_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die folgenden Dateien sind in Benutzung und können nicht überschrieben werden:
        ///
        ///{0}.
        /// </summary>
        public static string EDEExport_WriteEdeFileToDisk_Die_folgenden_Dateien_sind_in_Benutzung_und_können_nicht_überschrieben_werden___0__ {
            get {
                return ResourceManager.GetString("EDEExport_WriteEdeFileToDisk_Die_folgenden_Dateien_sind_in_Benutzung_und_können_nicht_überschrieben_werden___0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EDE Datei erstellen.
        /// </summary>
        public static string EDEExport_WriteEdeFileToDisk_EDE_Datei_erstellen_ {
            get {
                return ResourceManager.GetString("EDEExport_WriteEdeFileToDisk_EDE_Datei_erstellen_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Öffnen.
        /// </summary>
        public static string EditSearchByIpAddress_AcceptCaption {
            get {
                return ResourceManager.GetString("EditSearchByIpAddress_AcceptCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die IP Adresse ist bereits in der Geräteliste enthalten!.
        /// </summary>
        public static string EditSearchByIpAddress_AlreadyInDeviceListMessage {
            get {
                return ResourceManager.GetString("EditSearchByIpAddress_AlreadyInDeviceListMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die IP Adresse ist bereits in der Liste statischer Geräte enthalten!.
        /// </summary>
        public static string EditSearchByIpAddress_AlreadyInStaticListMessage {
            get {
                return ResourceManager.GetString("EditSearchByIpAddress_AlreadyInStaticListMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manuell hinzugefügter Eintrag.
        /// </summary>
        public static string EditSearchByIpAddress_StaticEntryComment {
            get {
                return ResourceManager.GetString("EditSearchByIpAddress_StaticEntryComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Geräteliste wird aktualisiert...
        ///
        ///Bitte warten Sie, bis die Suche abgeschlossen ist..
        /// </summary>
        public static string EditSearchByIpAddress_UpdateDeviceList {
            get {
                return ResourceManager.GetString("EditSearchByIpAddress_UpdateDeviceList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie bitte eine korrekte IP Adresse ein..
        /// </summary>
        public static string EditSearchByIpAddress_WrongInputIp {
            get {
                return ResourceManager.GetString("EditSearchByIpAddress_WrongInputIp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CSV Dateien (*.csv)|*.csv.
        /// </summary>
        public static string EVENT_LOG_CSVExport_StartImport_CSV_Dateien {
            get {
                return ResourceManager.GetString("EVENT_LOG_CSVExport_StartImport_CSV_Dateien", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Erstellung der CSV Datei wurde erfolgreich abgeschlossen.
        /// </summary>
        public static string EVENT_LOG_CSVExport_WriteEdeFile {
            get {
                return ResourceManager.GetString("EVENT_LOG_CSVExport_WriteEdeFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CSV Datei erstellen.
        /// </summary>
        public static string EVENT_LOG_CSVExport_WriteEdeFileToDisk_CSV {
            get {
                return ResourceManager.GetString("EVENT_LOG_CSVExport_WriteEdeFileToDisk_CSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beenden.
        /// </summary>
        public static string InitialSelectNetworkAdapterView__Abbrechen {
            get {
                return ResourceManager.GetString("InitialSelectNetworkAdapterView__Abbrechen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie BACeye wirklich beenden?.
        /// </summary>
        public static string InitialSelectNetworkAdapterView_ButtonCancelClick_Möchten_Sie_BACeye_wirklich_beenden_ {
            get {
                return ResourceManager.GetString("InitialSelectNetworkAdapterView_ButtonCancelClick_Möchten_Sie_BACeye_wirklich_beenden_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie ein Gerät aus.!.
        /// </summary>
        public static string MainWindow__Bitte_wählen_Sie_ein_Gerät_aus___ {
            get {
                return ResourceManager.GetString("MainWindow__Bitte_wählen_Sie_ein_Gerät_aus___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Details.
        /// </summary>
        public static string MainWindow__Details {
            get {
                return ResourceManager.GetString("MainWindow__Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eigenschaften.
        /// </summary>
        public static string MainWindow__Eigenschaften {
            get {
                return ResourceManager.GetString("MainWindow__Eigenschaften", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geräte.
        /// </summary>
        public static string MainWindow__Geräte {
            get {
                return ResourceManager.GetString("MainWindow__Geräte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netzwerk.
        /// </summary>
        public static string MainWindow__Netzwerk {
            get {
                return ResourceManager.GetString("MainWindow__Netzwerk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netzwerke.
        /// </summary>
        public static string MainWindow__Netzwerke {
            get {
                return ResourceManager.GetString("MainWindow__Netzwerke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Objekte.
        /// </summary>
        public static string MainWindow__Objekte {
            get {
                return ResourceManager.GetString("MainWindow__Objekte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Root.
        /// </summary>
        public static string MainWindow__Root {
            get {
                return ResourceManager.GetString("MainWindow__Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gerät .
        /// </summary>
        public static string MainWindow_btnDev1_Gerät {
            get {
                return ResourceManager.GetString("MainWindow_btnDev1_Gerät", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datentransfer.
        /// </summary>
        public static string MainWindow_MenuDataTransfer_Datentransfer {
            get {
                return ResourceManager.GetString("MainWindow_MenuDataTransfer_Datentransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EDE Export (*.ede) ....
        /// </summary>
        public static string MainWindow_MenuDataTransferEDEExport_EDE_Export____ {
            get {
                return ResourceManager.GetString("MainWindow_MenuDataTransferEDEExport_EDE_Export____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Detailliste nach dem Senden schließen.
        /// </summary>
        public static string MainWindow_MenuView_Close_Dialog_After_Sending {
            get {
                return ResourceManager.GetString("MainWindow_MenuView_Close_Dialog_After_Sending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mit Bestätigung.
        /// </summary>
        public static string MainWindow_MenuView_With_Confirmation {
            get {
                return ResourceManager.GetString("MainWindow_MenuView_With_Confirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ohne Bestätigung.
        /// </summary>
        public static string MainWindow_MenuView_Without_Confirmation {
            get {
                return ResourceManager.GetString("MainWindow_MenuView_Without_Confirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fenster.
        /// </summary>
        public static string MainWindow_MenuWindow_Fenster {
            get {
                return ResourceManager.GetString("MainWindow_MenuWindow_Fenster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suchen.
        /// </summary>
        public static string MainWindow_MenuWindow_Search {
            get {
                return ResourceManager.GetString("MainWindow_MenuWindow_Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Komplette IP-Adresse eingeben ....
        /// </summary>
        public static string MainWindow_MenuWindow_SearchByIpAddress {
            get {
                return ResourceManager.GetString("MainWindow_MenuWindow_SearchByIpAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hauptmenü.
        /// </summary>
        public static string MainWindow_MenuWindow_SendDialog_Main {
            get {
                return ResourceManager.GetString("MainWindow_MenuWindow_SendDialog_Main", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ansicht.
        /// </summary>
        public static string MainWindow_MenuWindow_View {
            get {
                return ResourceManager.GetString("MainWindow_MenuWindow_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Überwachungsfenster schließen.
        /// </summary>
        public static string MainWindow_MenuWindowCloseWatches_Alle_Überwachungsfenster_schließen {
            get {
                return ResourceManager.GetString("MainWindow_MenuWindowCloseWatches_Alle_Überwachungsfenster_schließen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netzwerk.
        /// </summary>
        public static string MainWindow_NwGridDoubleClick_Netzwerk {
            get {
                return ResourceManager.GetString("MainWindow_NwGridDoubleClick_Netzwerk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geräte .
        /// </summary>
        public static string MainWindow_TitleCaptionDevice0_____Geräte_ {
            get {
                return ResourceManager.GetString("MainWindow_TitleCaptionDevice0_____Geräte_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  Netwerke gefunden.
        /// </summary>
        public static string NetworkList___Netwerke_gefunden {
            get {
                return ResourceManager.GetString("NetworkList___Netwerke_gefunden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netzwerke.
        /// </summary>
        public static string NetworkList__Netzwerke {
            get {
                return ResourceManager.GetString("NetworkList__Netzwerke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netz.
        /// </summary>
        public static string NetworkList_NetworkList_Netz {
            get {
                return ResourceManager.GetString("NetworkList_NetworkList_Netz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Proprietäres Object.
        /// </summary>
        public static string ObjectListDisplayValues_ObjectTypeName_Proprietary_Object {
            get {
                return ResourceManager.GetString("ObjectListDisplayValues_ObjectTypeName_Proprietary_Object", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  Objekte gefunden.
        /// </summary>
        public static string ObjectsListBACnet__Objekte_gefunden {
            get {
                return ResourceManager.GetString("ObjectsListBACnet__Objekte_gefunden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Di.
        /// </summary>
        public static string ScheduleChart_____Di {
            get {
                return ResourceManager.GetString("ScheduleChart_____Di", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do.
        /// </summary>
        public static string ScheduleChart_____Do {
            get {
                return ResourceManager.GetString("ScheduleChart_____Do", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fr.
        /// </summary>
        public static string ScheduleChart_____Fr {
            get {
                return ResourceManager.GetString("ScheduleChart_____Fr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mi.
        /// </summary>
        public static string ScheduleChart_____Mi {
            get {
                return ResourceManager.GetString("ScheduleChart_____Mi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mo.
        /// </summary>
        public static string ScheduleChart_____Mo {
            get {
                return ResourceManager.GetString("ScheduleChart_____Mo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sa.
        /// </summary>
        public static string ScheduleChart_____Sa {
            get {
                return ResourceManager.GetString("ScheduleChart_____Sa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die So.
        /// </summary>
        public static string ScheduleChart_____So {
            get {
                return ResourceManager.GetString("ScheduleChart_____So", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeit.
        /// </summary>
        public static string ScheduleChart_____Zeit {
            get {
                return ResourceManager.GetString("ScheduleChart_____Zeit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeitprogramm für Kw.
        /// </summary>
        public static string ScheduleChart_____Zeitprogramm_für_Kw {
            get {
                return ResourceManager.GetString("ScheduleChart_____Zeitprogramm_für_Kw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überschrieben mit manueller Bindung.
        /// </summary>
        public static string StaticDeviceAddressBindingAlreadyInList {
            get {
                return ResourceManager.GetString("StaticDeviceAddressBindingAlreadyInList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zu diesem Gerätest besteht bereits eine manuelle Zuordnung hinzugefügt!
        ///Möchten Sie ihn durch die manuelle Zuordnung überschreiben?.
        /// </summary>
        public static string StaticDeviceAddressBindingMessage {
            get {
                return ResourceManager.GetString("StaticDeviceAddressBindingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Demo.
        /// </summary>
        public static string STR_BTN_TODEMO {
            get {
                return ResourceManager.GetString("STR_BTN_TODEMO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Programmieren.
        /// </summary>
        public static string STR_BTN_TOPROGRAM {
            get {
                return ResourceManager.GetString("STR_BTN_TOPROGRAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Zeitbasis muß zwischen 0.05 und 10 Sekunden liegen.
        /// </summary>
        public static string STR_DONGLEPOPUP_MESSAGE {
            get {
                return ResourceManager.GetString("STR_DONGLEPOPUP_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeitbasis mußte angepaßt werden.
        /// </summary>
        public static string STR_DONGLEPOPUP_TITLE {
            get {
                return ResourceManager.GetString("STR_DONGLEPOPUP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zu diesem Geräteobjekt besteht bereits eine BACnet-Verbindung!.
        /// </summary>
        public static string STR_ERR_CONNECTION_ALREADY_EXISTS_PROPERTY {
            get {
                return ResourceManager.GetString("STR_ERR_CONNECTION_ALREADY_EXISTS_PROPERTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Objekt ist in der Liste vorhanden!.
        /// </summary>
        public static string STR_ERR_CONNECTION_ALREADY_EXISTS_SELECTADAPTER {
            get {
                return ResourceManager.GetString("STR_ERR_CONNECTION_ALREADY_EXISTS_SELECTADAPTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der angeschlossene Dongle to auf dem Datenträger {0} stimmt nicht mit dem aktuell ausgewählten Dongle überein. Bitte starten Sie BACnetExplorer Free neu.
        ///Ein Neustart ist notwendig, weil sich der aktivierte Dongle von dem ursprünglich installierten Dongle unterscheidet..
        /// </summary>
        public static string STR_ERR_DONGLENUMBER_MISMATCH {
            get {
                return ResourceManager.GetString("STR_ERR_DONGLENUMBER_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  Stellen Sie sicher, dass der Dongle auf dem Datenträger {0} angeschlossen ist und installieren Sie die SafeNet-Treiber.
        ///Falls der installierte Dongle verloren gegangen ist oder die aktuelle Lizenz für einen neuen Dongle freigeschaltet werden muß lesen Sie bitte die Lizenzinformationen in der Datei Lizenz.txt im Hauptverzeichnis Ihres BACnetExplorers Free..
        /// </summary>
        public static string STR_ERR_NO_DONGLE {
            get {
                return ResourceManager.GetString("STR_ERR_NO_DONGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Wert.
        /// </summary>
        public static string STR_NEWVALUE {
            get {
                return ResourceManager.GetString("STR_NEWVALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eigenschaft.
        /// </summary>
        public static string STR_PROPERTY {
            get {
                return ResourceManager.GetString("STR_PROPERTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Senden.
        /// </summary>
        public static string STR_SEND {
            get {
                return ResourceManager.GetString("STR_SEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisiere BACnet-Geräteeigenschaft. Bitte warten.....
        /// </summary>
        public static string STR_SENDDIALOG_REFRESHTEXT {
            get {
                return ResourceManager.GetString("STR_SENDDIALOG_REFRESHTEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeitüberschreitung bei der Kommunikation.
        /// </summary>
        public static string STR_SENDDIALOG_TIMEOUT_APP {
            get {
                return ResourceManager.GetString("STR_SENDDIALOG_TIMEOUT_APP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alter Wert.
        /// </summary>
        public static string STR_TEXT_OLDVALUE {
            get {
                return ResourceManager.GetString("STR_TEXT_OLDVALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Senden von BACnet-Eigenschaft {0}.
        /// </summary>
        public static string STR_TEXT_SENDDIALOG {
            get {
                return ResourceManager.GetString("STR_TEXT_SENDDIALOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CSV Dateien (*.csv)|*.csv.
        /// </summary>
        public static string TREND_MULTIPLE_LOG_CSVExport_StartImport_CSV_Dateien {
            get {
                return ResourceManager.GetString("TREND_MULTIPLE_LOG_CSVExport_StartImport_CSV_Dateien", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Erstellung der CSV Datei wurde erfolgreich abgeschlossen.
        /// </summary>
        public static string TREND_MULTIPLE_LOG_CSVExport_WriteEdeFile {
            get {
                return ResourceManager.GetString("TREND_MULTIPLE_LOG_CSVExport_WriteEdeFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CSV Datei erstellen.
        /// </summary>
        public static string TREND_MULTIPLE_LOG_CSVExport_WriteEdeFileToDisk_CSV {
            get {
                return ResourceManager.GetString("TREND_MULTIPLE_LOG_CSVExport_WriteEdeFileToDisk_CSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CSV Dateien (*.csv)|*.csv.
        /// </summary>
        public static string TRENDLOG_CSVExport_StartImport_CSV_Dateien {
            get {
                return ResourceManager.GetString("TRENDLOG_CSVExport_StartImport_CSV_Dateien", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Erstellung der CSV Datei wurde erfolgreich abgeschlossen.
        /// </summary>
        public static string TRENDLOG_CSVExport_WriteEdeFile {
            get {
                return ResourceManager.GetString("TRENDLOG_CSVExport_WriteEdeFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CSV Datei erstellen.
        /// </summary>
        public static string TRENDLOG_CSVExport_WriteEdeFileToDisk_CSV {
            get {
                return ResourceManager.GetString("TRENDLOG_CSVExport_WriteEdeFileToDisk_CSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jetzt Lizenz kaufen.
        /// </summary>
        public static string UnlicensedPopup_BuyLicense {
            get {
                return ResourceManager.GetString("UnlicensedPopup_BuyLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kostenlose Testversion....
        /// </summary>
        public static string UnlicensedPopup_Header {
            get {
                return ResourceManager.GetString("UnlicensedPopup_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Information zu diesem Produkt.
        /// </summary>
        public static string UnlicensedPopup_Licensing {
            get {
                return ResourceManager.GetString("UnlicensedPopup_Licensing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Download.
        /// </summary>
        public static string UPDATE_BT_DOWNLOAD {
            get {
                return ResourceManager.GetString("UPDATE_BT_DOWNLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Installieren.
        /// </summary>
        public static string UPDATE_BT_INSTALL {
            get {
                return ResourceManager.GetString("UPDATE_BT_INSTALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Download fehlgeschlagen.
        /// </summary>
        public static string UPDATE_DONWLOAD_ERR_HEAD {
            get {
                return ResourceManager.GetString("UPDATE_DONWLOAD_ERR_HEAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update geladen. .
        /// </summary>
        public static string UPDATE_DOWNLOAD {
            get {
                return ResourceManager.GetString("UPDATE_DOWNLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktuelle Version %datei%: %reversion%.
        /// </summary>
        public static string UPDATE_INFO {
            get {
                return ResourceManager.GetString("UPDATE_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diesen Hinweis ausblenden.
        /// </summary>
        public static string UPDATE_INFO_HIDE {
            get {
                return ResourceManager.GetString("UPDATE_INFO_HIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update installiert. .
        /// </summary>
        public static string UPDATE_INSTALL {
            get {
                return ResourceManager.GetString("UPDATE_INSTALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update fehlgeschlagen, keine Verbindung zum Update-Server..
        /// </summary>
        public static string UPDATE_NOCONNECTION {
            get {
                return ResourceManager.GetString("UPDATE_NOCONNECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update fehlgeschlagen, Detaildatei %XML% nicht gefunden..
        /// </summary>
        public static string UPDATE_NODETAILFILE {
            get {
                return ResourceManager.GetString("UPDATE_NODETAILFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kein Update für Ihre Version verfügbar..
        /// </summary>
        public static string UPDATE_NOTHINGNEW {
            get {
                return ResourceManager.GetString("UPDATE_NOTHINGNEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suchen.
        /// </summary>
        public static string UPDATE_SEARCH {
            get {
                return ResourceManager.GetString("UPDATE_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktualisieren BACnetExplorer Free.
        /// </summary>
        public static string UPDATE_TITLE {
            get {
                return ResourceManager.GetString("UPDATE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update wurde abgebrochen..
        /// </summary>
        public static string UPDATE_USERCANCEL {
            get {
                return ResourceManager.GetString("UPDATE_USERCANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ----------------------   WARNING   ----------------------
        ///This version of BACnetExplorer free is just an informational version to find out how BACnetExplorer works.
        ///It is not working with real devices and you are not allowed to use it for the everyday work.
        ///Please purchase a license for BACnetExplorer free to use it with real devices...
        ///---------------------------------   WARNING   ----------------------------------.
        /// </summary>
        public static string Upgrade_Dialog_Info_Text {
            get {
                return ResourceManager.GetString("Upgrade_Dialog_Info_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz kaufen.
        /// </summary>
        public static string Upgrade_Dialog_Vendor_Buy_License {
            get {
                return ResourceManager.GetString("Upgrade_Dialog_Vendor_Buy_License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diesen Hinweis nicht wieder anzeigen! (Ich lege zuerst einen Dongle ein, bevor ich eine BACNetExplorer-Funktion aufrufe.).
        /// </summary>
        public static string Upgrade_Dialog_Vendor_Do_Not_Show_Again {
            get {
                return ResourceManager.GetString("Upgrade_Dialog_Vendor_Do_Not_Show_Again", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BACnetExplorer %BP% Edition.
        /// </summary>
        public static string Upgrade_Dialog_Vendor_Specific_Edition {
            get {
                return ResourceManager.GetString("Upgrade_Dialog_Vendor_Specific_Edition", resourceCulture);
            }
        }
    }
}
