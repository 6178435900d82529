namespace SyveTor.StringTables {
    using System;
    
    
    /// <summary>
    ///   Ein streng typisierte Ressourcenklasse wie das Nachschlagen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder mit Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der Option /str erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class PropertyToolTips {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PropertyToolTips() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyveTor.StringTables.PropertyToolTips", typeof(PropertyToolTips).Assembly);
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
        
        public static string Absentee_Limit {
            get {
                return ResourceManager.GetString("Absentee_Limit", resourceCulture);
            }
        }
        
        public static string Accepted_Modes {
            get {
                return ResourceManager.GetString("Accepted_Modes", resourceCulture);
            }
        }
        
        public static string Access_Alarm_Events {
            get {
                return ResourceManager.GetString("Access_Alarm_Events", resourceCulture);
            }
        }
        
        public static string Access_Doors {
            get {
                return ResourceManager.GetString("Access_Doors", resourceCulture);
            }
        }
        
        public static string Access_Event {
            get {
                return ResourceManager.GetString("Access_Event", resourceCulture);
            }
        }
        
        public static string Access_Event_Authentication_Factor {
            get {
                return ResourceManager.GetString("Access_Event_Authentication_Factor", resourceCulture);
            }
        }
        
        public static string Access_Event_Credential {
            get {
                return ResourceManager.GetString("Access_Event_Credential", resourceCulture);
            }
        }
        
        public static string Access_Event_Tag {
            get {
                return ResourceManager.GetString("Access_Event_Tag", resourceCulture);
            }
        }
        
        public static string Access_Event_Time {
            get {
                return ResourceManager.GetString("Access_Event_Time", resourceCulture);
            }
        }
        
        public static string Access_Transaction_Events {
            get {
                return ResourceManager.GetString("Access_Transaction_Events", resourceCulture);
            }
        }
        
        public static string Accompaniment {
            get {
                return ResourceManager.GetString("Accompaniment", resourceCulture);
            }
        }
        
        public static string Accompaniment_Time {
            get {
                return ResourceManager.GetString("Accompaniment_Time", resourceCulture);
            }
        }
        
        public static string Ack_Required {
            get {
                return ResourceManager.GetString("Ack_Required", resourceCulture);
            }
        }
        
        public static string Acked_Transitions {
            get {
                return ResourceManager.GetString("Acked_Transitions", resourceCulture);
            }
        }
        
        public static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }
        
        public static string Action_Text {
            get {
                return ResourceManager.GetString("Action_Text", resourceCulture);
            }
        }
        
        public static string Activation_Time {
            get {
                return ResourceManager.GetString("Activation_Time", resourceCulture);
            }
        }
        
        public static string Active_Authentication_Policy {
            get {
                return ResourceManager.GetString("Active_Authentication_Policy", resourceCulture);
            }
        }
        
        public static string Active_COV_Subscriptions {
            get {
                return ResourceManager.GetString("Active_COV_Subscriptions", resourceCulture);
            }
        }
        
        public static string Active_Text {
            get {
                return ResourceManager.GetString("Active_Text", resourceCulture);
            }
        }
        
        public static string Active_VT_Sessions {
            get {
                return ResourceManager.GetString("Active_VT_Sessions", resourceCulture);
            }
        }
        
        public static string Actual_Shed_Level {
            get {
                return ResourceManager.GetString("Actual_Shed_Level", resourceCulture);
            }
        }
        
        public static string Adjust_Value {
            get {
                return ResourceManager.GetString("Adjust_Value", resourceCulture);
            }
        }
        
        public static string Alarm_Value {
            get {
                return ResourceManager.GetString("Alarm_Value", resourceCulture);
            }
        }
        
        public static string Alarm_Values {
            get {
                return ResourceManager.GetString("Alarm_Values", resourceCulture);
            }
        }
        
        public static string Align_Intervals {
            get {
                return ResourceManager.GetString("Align_Intervals", resourceCulture);
            }
        }
        
        public static string All_Writes_Successful {
            get {
                return ResourceManager.GetString("All_Writes_Successful", resourceCulture);
            }
        }
        
        public static string APDU_Segment_Timeout {
            get {
                return ResourceManager.GetString("APDU_Segment_Timeout", resourceCulture);
            }
        }
        
        public static string APDU_Timeout {
            get {
                return ResourceManager.GetString("APDU_Timeout", resourceCulture);
            }
        }
        
        public static string Application_Software_Version {
            get {
                return ResourceManager.GetString("Application_Software_Version", resourceCulture);
            }
        }
        
        public static string Archive {
            get {
                return ResourceManager.GetString("Archive", resourceCulture);
            }
        }
        
        public static string Assigned_Access_Rights {
            get {
                return ResourceManager.GetString("Assigned_Access_Rights", resourceCulture);
            }
        }
        
        public static string Authentication_Factors {
            get {
                return ResourceManager.GetString("Authentication_Factors", resourceCulture);
            }
        }
        
        public static string Authentication_Policy_List {
            get {
                return ResourceManager.GetString("Authentication_Policy_List", resourceCulture);
            }
        }
        
        public static string Authentication_Policy_Names {
            get {
                return ResourceManager.GetString("Authentication_Policy_Names", resourceCulture);
            }
        }
        
        public static string Authentication_Status {
            get {
                return ResourceManager.GetString("Authentication_Status", resourceCulture);
            }
        }
        
        public static string Authorization_Mode {
            get {
                return ResourceManager.GetString("Authorization_Mode", resourceCulture);
            }
        }
        
        public static string Auto_Slave_Discovery {
            get {
                return ResourceManager.GetString("Auto_Slave_Discovery", resourceCulture);
            }
        }
        
        public static string Backup_And_Restore_State {
            get {
                return ResourceManager.GetString("Backup_And_Restore_State", resourceCulture);
            }
        }
        
        public static string Backup_Failure_Timeout {
            get {
                return ResourceManager.GetString("Backup_Failure_Timeout", resourceCulture);
            }
        }
        
        public static string Backup_Preparation_Time {
            get {
                return ResourceManager.GetString("Backup_Preparation_Time", resourceCulture);
            }
        }
        
        public static string Base_Device_Security_Policy {
            get {
                return ResourceManager.GetString("Base_Device_Security_Policy", resourceCulture);
            }
        }
        
        public static string Belongs_To {
            get {
                return ResourceManager.GetString("Belongs_To", resourceCulture);
            }
        }
        
        public static string Bias {
            get {
                return ResourceManager.GetString("Bias", resourceCulture);
            }
        }
        
        public static string Bit_Mask {
            get {
                return ResourceManager.GetString("Bit_Mask", resourceCulture);
            }
        }
        
        public static string Bit_Text {
            get {
                return ResourceManager.GetString("Bit_Text", resourceCulture);
            }
        }
        
        public static string Buffer_Size {
            get {
                return ResourceManager.GetString("Buffer_Size", resourceCulture);
            }
        }
        
        public static string Change_Of_State_Count {
            get {
                return ResourceManager.GetString("Change_Of_State_Count", resourceCulture);
            }
        }
        
        public static string Change_Of_State_Time {
            get {
                return ResourceManager.GetString("Change_Of_State_Time", resourceCulture);
            }
        }
        
        public static string Client_COV_Increment {
            get {
                return ResourceManager.GetString("Client_COV_Increment", resourceCulture);
            }
        }
        
        public static string Configuration_Files {
            get {
                return ResourceManager.GetString("Configuration_Files", resourceCulture);
            }
        }
        
        public static string Controlled_Variable_Reference {
            get {
                return ResourceManager.GetString("Controlled_Variable_Reference", resourceCulture);
            }
        }
        
        public static string Controlled_Variable_Units {
            get {
                return ResourceManager.GetString("Controlled_Variable_Units", resourceCulture);
            }
        }
        
        public static string Controlled_Variable_Value {
            get {
                return ResourceManager.GetString("Controlled_Variable_Value", resourceCulture);
            }
        }
        
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        public static string Count_Before_Change {
            get {
                return ResourceManager.GetString("Count_Before_Change", resourceCulture);
            }
        }
        
        public static string Count_Change_Time {
            get {
                return ResourceManager.GetString("Count_Change_Time", resourceCulture);
            }
        }
        
        public static string COV_Increment {
            get {
                return ResourceManager.GetString("COV_Increment", resourceCulture);
            }
        }
        
        public static string COV_Period {
            get {
                return ResourceManager.GetString("COV_Period", resourceCulture);
            }
        }
        
        public static string COV_Resubscription_Interval {
            get {
                return ResourceManager.GetString("COV_Resubscription_Interval", resourceCulture);
            }
        }
        
        public static string COVU_Period {
            get {
                return ResourceManager.GetString("COVU_Period", resourceCulture);
            }
        }
        
        public static string COVU_Recipients {
            get {
                return ResourceManager.GetString("COVU_Recipients", resourceCulture);
            }
        }
        
        public static string Credential_Disable {
            get {
                return ResourceManager.GetString("Credential_Disable", resourceCulture);
            }
        }
        
        public static string Credential_Status {
            get {
                return ResourceManager.GetString("Credential_Status", resourceCulture);
            }
        }
        
        public static string Credentials {
            get {
                return ResourceManager.GetString("Credentials", resourceCulture);
            }
        }
        
        public static string Credentials_In_Zone {
            get {
                return ResourceManager.GetString("Credentials_In_Zone", resourceCulture);
            }
        }
        
        public static string Database_Revision {
            get {
                return ResourceManager.GetString("Database_Revision", resourceCulture);
            }
        }
        
        public static string Date_List {
            get {
                return ResourceManager.GetString("Date_List", resourceCulture);
            }
        }
        
        public static string Daylight_Savings_Status {
            get {
                return ResourceManager.GetString("Daylight_Savings_Status", resourceCulture);
            }
        }
        
        public static string Days_Remaining {
            get {
                return ResourceManager.GetString("Days_Remaining", resourceCulture);
            }
        }
        
        public static string Deadband {
            get {
                return ResourceManager.GetString("Deadband", resourceCulture);
            }
        }
        
        public static string Derivative_Constant {
            get {
                return ResourceManager.GetString("Derivative_Constant", resourceCulture);
            }
        }
        
        public static string Derivative_Constant_Units {
            get {
                return ResourceManager.GetString("Derivative_Constant_Units", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string Description_Of_Halt {
            get {
                return ResourceManager.GetString("Description_Of_Halt", resourceCulture);
            }
        }
        
        public static string Device_Address_Binding {
            get {
                return ResourceManager.GetString("Device_Address_Binding", resourceCulture);
            }
        }
        
        public static string Device_Type {
            get {
                return ResourceManager.GetString("Device_Type", resourceCulture);
            }
        }
        
        public static string Direct_Reading {
            get {
                return ResourceManager.GetString("Direct_Reading", resourceCulture);
            }
        }
        
        public static string Distribution_Key_Revision {
            get {
                return ResourceManager.GetString("Distribution_Key_Revision", resourceCulture);
            }
        }
        
        public static string Do_Not_Hide {
            get {
                return ResourceManager.GetString("Do_Not_Hide", resourceCulture);
            }
        }
        
        public static string Door_Alarm_State {
            get {
                return ResourceManager.GetString("Door_Alarm_State", resourceCulture);
            }
        }
        
        public static string Door_Extended_Pulse_Time {
            get {
                return ResourceManager.GetString("Door_Extended_Pulse_Time", resourceCulture);
            }
        }
        
        public static string Door_Members {
            get {
                return ResourceManager.GetString("Door_Members", resourceCulture);
            }
        }
        
        public static string Door_Open_Too_Long_Time {
            get {
                return ResourceManager.GetString("Door_Open_Too_Long_Time", resourceCulture);
            }
        }
        
        public static string Door_Pulse_Time {
            get {
                return ResourceManager.GetString("Door_Pulse_Time", resourceCulture);
            }
        }
        
        public static string Door_Status {
            get {
                return ResourceManager.GetString("Door_Status", resourceCulture);
            }
        }
        
        public static string Door_Unlock_Delay_Time {
            get {
                return ResourceManager.GetString("Door_Unlock_Delay_Time", resourceCulture);
            }
        }
        
        public static string Duty_Window {
            get {
                return ResourceManager.GetString("Duty_Window", resourceCulture);
            }
        }
        
        public static string Effective_Period {
            get {
                return ResourceManager.GetString("Effective_Period", resourceCulture);
            }
        }
        
        public static string Elapsed_Active_Time {
            get {
                return ResourceManager.GetString("Elapsed_Active_Time", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string Entry_Points {
            get {
                return ResourceManager.GetString("Entry_Points", resourceCulture);
            }
        }
        
        public static string Error_Limit {
            get {
                return ResourceManager.GetString("Error_Limit", resourceCulture);
            }
        }
        
        public static string Event_Enable {
            get {
                return ResourceManager.GetString("Event_Enable", resourceCulture);
            }
        }
        
        public static string Event_Message_Texts {
            get {
                return ResourceManager.GetString("Event_Message_Texts", resourceCulture);
            }
        }
        
        public static string Event_Parameters {
            get {
                return ResourceManager.GetString("Event_Parameters", resourceCulture);
            }
        }
        
        public static string Event_State {
            get {
                return ResourceManager.GetString("Event_State", resourceCulture);
            }
        }
        
        public static string Event_Time_Stamps {
            get {
                return ResourceManager.GetString("Event_Time_Stamps", resourceCulture);
            }
        }
        
        public static string Event_Type {
            get {
                return ResourceManager.GetString("Event_Type", resourceCulture);
            }
        }
        
        public static string Exception_Schedule {
            get {
                return ResourceManager.GetString("Exception_Schedule", resourceCulture);
            }
        }
        
        public static string Exit_Points {
            get {
                return ResourceManager.GetString("Exit_Points", resourceCulture);
            }
        }
        
        public static string Expected_Shed_Level {
            get {
                return ResourceManager.GetString("Expected_Shed_Level", resourceCulture);
            }
        }
        
        public static string Expiry_Time {
            get {
                return ResourceManager.GetString("Expiry_Time", resourceCulture);
            }
        }
        
        public static string Extended_Time_Enable {
            get {
                return ResourceManager.GetString("Extended_Time_Enable", resourceCulture);
            }
        }
        
        public static string Failed_Attempt_Events {
            get {
                return ResourceManager.GetString("Failed_Attempt_Events", resourceCulture);
            }
        }
        
        public static string Failed_Attempts {
            get {
                return ResourceManager.GetString("Failed_Attempts", resourceCulture);
            }
        }
        
        public static string Failed_Attempts_Time {
            get {
                return ResourceManager.GetString("Failed_Attempts_Time", resourceCulture);
            }
        }
        
        public static string Fault_Values {
            get {
                return ResourceManager.GetString("Fault_Values", resourceCulture);
            }
        }
        
        public static string Feedback_Value {
            get {
                return ResourceManager.GetString("Feedback_Value", resourceCulture);
            }
        }
        
        public static string File_Access_Method {
            get {
                return ResourceManager.GetString("File_Access_Method", resourceCulture);
            }
        }
        
        public static string File_Size {
            get {
                return ResourceManager.GetString("File_Size", resourceCulture);
            }
        }
        
        public static string File_Type {
            get {
                return ResourceManager.GetString("File_Type", resourceCulture);
            }
        }
        
        public static string Firmware_Revision {
            get {
                return ResourceManager.GetString("Firmware_Revision", resourceCulture);
            }
        }
        
        public static string Full_Duty_Baseline {
            get {
                return ResourceManager.GetString("Full_Duty_Baseline", resourceCulture);
            }
        }
        
        public static string Global_Identifier {
            get {
                return ResourceManager.GetString("Global_Identifier", resourceCulture);
            }
        }
        
        public static string Group_Member_Names {
            get {
                return ResourceManager.GetString("Group_Member_Names", resourceCulture);
            }
        }
        
        public static string Group_Members {
            get {
                return ResourceManager.GetString("Group_Members", resourceCulture);
            }
        }
        
        public static string High_Limit {
            get {
                return ResourceManager.GetString("High_Limit", resourceCulture);
            }
        }
        
        public static string In_Process {
            get {
                return ResourceManager.GetString("In_Process", resourceCulture);
            }
        }
        
        public static string Inactive_Text {
            get {
                return ResourceManager.GetString("Inactive_Text", resourceCulture);
            }
        }
        
        public static string Input_Reference {
            get {
                return ResourceManager.GetString("Input_Reference", resourceCulture);
            }
        }
        
        public static string Instance_Of {
            get {
                return ResourceManager.GetString("Instance_Of", resourceCulture);
            }
        }
        
        public static string Integral_Constant {
            get {
                return ResourceManager.GetString("Integral_Constant", resourceCulture);
            }
        }
        
        public static string Integral_Constant_Units {
            get {
                return ResourceManager.GetString("Integral_Constant_Units", resourceCulture);
            }
        }
        
        public static string Interval_Offset {
            get {
                return ResourceManager.GetString("Interval_Offset", resourceCulture);
            }
        }
        
        public static string Is_UTC {
            get {
                return ResourceManager.GetString("Is_UTC", resourceCulture);
            }
        }
        
        public static string Key_Sets {
            get {
                return ResourceManager.GetString("Key_Sets", resourceCulture);
            }
        }
        
        public static string Last_Access_Event {
            get {
                return ResourceManager.GetString("Last_Access_Event", resourceCulture);
            }
        }
        
        public static string Last_Access_Point {
            get {
                return ResourceManager.GetString("Last_Access_Point", resourceCulture);
            }
        }
        
        public static string Last_Credential_Added {
            get {
                return ResourceManager.GetString("Last_Credential_Added", resourceCulture);
            }
        }
        
        public static string Last_Credential_Added_Time {
            get {
                return ResourceManager.GetString("Last_Credential_Added_Time", resourceCulture);
            }
        }
        
        public static string Last_Credential_Removed {
            get {
                return ResourceManager.GetString("Last_Credential_Removed", resourceCulture);
            }
        }
        
        public static string Last_Credential_Removed_Time {
            get {
                return ResourceManager.GetString("Last_Credential_Removed_Time", resourceCulture);
            }
        }
        
        public static string Last_Key_Server {
            get {
                return ResourceManager.GetString("Last_Key_Server", resourceCulture);
            }
        }
        
        public static string Last_Notify_Record {
            get {
                return ResourceManager.GetString("Last_Notify_Record", resourceCulture);
            }
        }
        
        public static string Last_Restart_Reason {
            get {
                return ResourceManager.GetString("Last_Restart_Reason", resourceCulture);
            }
        }
        
        public static string Last_Restore_Time {
            get {
                return ResourceManager.GetString("Last_Restore_Time", resourceCulture);
            }
        }
        
        public static string Last_Use_Time {
            get {
                return ResourceManager.GetString("Last_Use_Time", resourceCulture);
            }
        }
        
        public static string Life_Safety_Alarm_Values {
            get {
                return ResourceManager.GetString("Life_Safety_Alarm_Values", resourceCulture);
            }
        }
        
        public static string Limit_Enable {
            get {
                return ResourceManager.GetString("Limit_Enable", resourceCulture);
            }
        }
        
        public static string Limit_Monitoring_Interval {
            get {
                return ResourceManager.GetString("Limit_Monitoring_Interval", resourceCulture);
            }
        }
        
        public static string List_Of_Group_Members {
            get {
                return ResourceManager.GetString("List_Of_Group_Members", resourceCulture);
            }
        }
        
        public static string List_Of_Object_Property_References {
            get {
                return ResourceManager.GetString("List_Of_Object_Property_References", resourceCulture);
            }
        }
        
        public static string Local_Date {
            get {
                return ResourceManager.GetString("Local_Date", resourceCulture);
            }
        }
        
        public static string Local_Time {
            get {
                return ResourceManager.GetString("Local_Time", resourceCulture);
            }
        }
        
        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        public static string Lock_Status {
            get {
                return ResourceManager.GetString("Lock_Status", resourceCulture);
            }
        }
        
        public static string Lockout {
            get {
                return ResourceManager.GetString("Lockout", resourceCulture);
            }
        }
        
        public static string Lockout_Relinquish_Time {
            get {
                return ResourceManager.GetString("Lockout_Relinquish_Time", resourceCulture);
            }
        }
        
        public static string Log_Buffer {
            get {
                return ResourceManager.GetString("Log_Buffer", resourceCulture);
            }
        }
        
        public static string Log_DeviceObjectProperty {
            get {
                return ResourceManager.GetString("Log_DeviceObjectProperty", resourceCulture);
            }
        }
        
        public static string Log_Interval {
            get {
                return ResourceManager.GetString("Log_Interval", resourceCulture);
            }
        }
        
        public static string Logging_Object {
            get {
                return ResourceManager.GetString("Logging_Object", resourceCulture);
            }
        }
        
        public static string Logging_Record {
            get {
                return ResourceManager.GetString("Logging_Record", resourceCulture);
            }
        }
        
        public static string Logging_Type {
            get {
                return ResourceManager.GetString("Logging_Type", resourceCulture);
            }
        }
        
        public static string Low_Limit {
            get {
                return ResourceManager.GetString("Low_Limit", resourceCulture);
            }
        }
        
        public static string Maintenance_Required {
            get {
                return ResourceManager.GetString("Maintenance_Required", resourceCulture);
            }
        }
        
        public static string Manipulated_Variable_Reference {
            get {
                return ResourceManager.GetString("Manipulated_Variable_Reference", resourceCulture);
            }
        }
        
        public static string Manual_Slave_Address_Binding {
            get {
                return ResourceManager.GetString("Manual_Slave_Address_Binding", resourceCulture);
            }
        }
        
        public static string Masked_Alarm_Values {
            get {
                return ResourceManager.GetString("Masked_Alarm_Values", resourceCulture);
            }
        }
        
        public static string Master_Exemption {
            get {
                return ResourceManager.GetString("Master_Exemption", resourceCulture);
            }
        }
        
        public static string Max_APDU_Length_Accepted {
            get {
                return ResourceManager.GetString("Max_APDU_Length_Accepted", resourceCulture);
            }
        }
        
        public static string Max_Failed_Attempts {
            get {
                return ResourceManager.GetString("Max_Failed_Attempts", resourceCulture);
            }
        }
        
        public static string Max_Info_Frames {
            get {
                return ResourceManager.GetString("Max_Info_Frames", resourceCulture);
            }
        }
        
        public static string Max_Master {
            get {
                return ResourceManager.GetString("Max_Master", resourceCulture);
            }
        }
        
        public static string Max_Pres_Value {
            get {
                return ResourceManager.GetString("Max_Pres_Value", resourceCulture);
            }
        }
        
        public static string Max_Segments_Accepted {
            get {
                return ResourceManager.GetString("Max_Segments_Accepted", resourceCulture);
            }
        }
        
        public static string Maximum_Output {
            get {
                return ResourceManager.GetString("Maximum_Output", resourceCulture);
            }
        }
        
        public static string Member_Of {
            get {
                return ResourceManager.GetString("Member_Of", resourceCulture);
            }
        }
        
        public static string Member_Status_Flags {
            get {
                return ResourceManager.GetString("Member_Status_Flags", resourceCulture);
            }
        }
        
        public static string Members {
            get {
                return ResourceManager.GetString("Members", resourceCulture);
            }
        }
        
        public static string Min_Pres_Value {
            get {
                return ResourceManager.GetString("Min_Pres_Value", resourceCulture);
            }
        }
        
        public static string Minimum_Off_Time {
            get {
                return ResourceManager.GetString("Minimum_Off_Time", resourceCulture);
            }
        }
        
        public static string Minimum_On_Time {
            get {
                return ResourceManager.GetString("Minimum_On_Time", resourceCulture);
            }
        }
        
        public static string Minimum_Output {
            get {
                return ResourceManager.GetString("Minimum_Output", resourceCulture);
            }
        }
        
        public static string Mode {
            get {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }
        
        public static string Model_Name {
            get {
                return ResourceManager.GetString("Model_Name", resourceCulture);
            }
        }
        
        public static string Modification_Date {
            get {
                return ResourceManager.GetString("Modification_Date", resourceCulture);
            }
        }
        
        public static string Muster_Point {
            get {
                return ResourceManager.GetString("Muster_Point", resourceCulture);
            }
        }
        
        public static string Negative_Access_Rules {
            get {
                return ResourceManager.GetString("Negative_Access_Rules", resourceCulture);
            }
        }
        
        public static string Network_Access_Security_Policies {
            get {
                return ResourceManager.GetString("Network_Access_Security_Policies", resourceCulture);
            }
        }
        
        public static string Node_Subtype {
            get {
                return ResourceManager.GetString("Node_Subtype", resourceCulture);
            }
        }
        
        public static string Node_Type {
            get {
                return ResourceManager.GetString("Node_Type", resourceCulture);
            }
        }
        
        public static string Notification_Class {
            get {
                return ResourceManager.GetString("Notification_Class", resourceCulture);
            }
        }
        
        public static string Notification_Threshold {
            get {
                return ResourceManager.GetString("Notification_Threshold", resourceCulture);
            }
        }
        
        public static string Notify_Type {
            get {
                return ResourceManager.GetString("Notify_Type", resourceCulture);
            }
        }
        
        public static string Number_Of_APDU_Retries {
            get {
                return ResourceManager.GetString("Number_Of_APDU_Retries", resourceCulture);
            }
        }
        
        public static string Number_Of_Authentication_Policies {
            get {
                return ResourceManager.GetString("Number_Of_Authentication_Policies", resourceCulture);
            }
        }
        
        public static string Number_Of_States {
            get {
                return ResourceManager.GetString("Number_Of_States", resourceCulture);
            }
        }
        
        public static string Object_Identifier {
            get {
                return ResourceManager.GetString("Object_Identifier", resourceCulture);
            }
        }
        
        public static string Object_List {
            get {
                return ResourceManager.GetString("Object_List", resourceCulture);
            }
        }
        
        public static string Object_Name {
            get {
                return ResourceManager.GetString("Object_Name", resourceCulture);
            }
        }
        
        public static string Object_Property_Reference {
            get {
                return ResourceManager.GetString("Object_Property_Reference", resourceCulture);
            }
        }
        
        public static string Object_Type {
            get {
                return ResourceManager.GetString("Object_Type", resourceCulture);
            }
        }
        
        public static string Occupancy_Count {
            get {
                return ResourceManager.GetString("Occupancy_Count", resourceCulture);
            }
        }
        
        public static string Occupancy_Count_Adjust {
            get {
                return ResourceManager.GetString("Occupancy_Count_Adjust", resourceCulture);
            }
        }
        
        public static string Occupancy_Count_Enable {
            get {
                return ResourceManager.GetString("Occupancy_Count_Enable", resourceCulture);
            }
        }
        
        public static string Occupancy_Exemption {
            get {
                return ResourceManager.GetString("Occupancy_Exemption", resourceCulture);
            }
        }
        
        public static string Occupancy_Lower_Limit {
            get {
                return ResourceManager.GetString("Occupancy_Lower_Limit", resourceCulture);
            }
        }
        
        public static string Occupancy_Lower_Limit_Enforced {
            get {
                return ResourceManager.GetString("Occupancy_Lower_Limit_Enforced", resourceCulture);
            }
        }
        
        public static string Occupancy_State {
            get {
                return ResourceManager.GetString("Occupancy_State", resourceCulture);
            }
        }
        
        public static string Occupancy_Upper_Limit {
            get {
                return ResourceManager.GetString("Occupancy_Upper_Limit", resourceCulture);
            }
        }
        
        public static string Occupancy_Upper_Limit_Enforced {
            get {
                return ResourceManager.GetString("Occupancy_Upper_Limit_Enforced", resourceCulture);
            }
        }
        
        public static string Operation_Expected {
            get {
                return ResourceManager.GetString("Operation_Expected", resourceCulture);
            }
        }
        
        public static string Out_Of_Service {
            get {
                return ResourceManager.GetString("Out_Of_Service", resourceCulture);
            }
        }
        
        public static string Output_Units {
            get {
                return ResourceManager.GetString("Output_Units", resourceCulture);
            }
        }
        
        public static string Packet_Reorder_Time {
            get {
                return ResourceManager.GetString("Packet_Reorder_Time", resourceCulture);
            }
        }
        
        public static string Passback_Exemption {
            get {
                return ResourceManager.GetString("Passback_Exemption", resourceCulture);
            }
        }
        
        public static string Passback_Mode {
            get {
                return ResourceManager.GetString("Passback_Mode", resourceCulture);
            }
        }
        
        public static string Passback_Timeout {
            get {
                return ResourceManager.GetString("Passback_Timeout", resourceCulture);
            }
        }
        
        public static string Polarity {
            get {
                return ResourceManager.GetString("Polarity", resourceCulture);
            }
        }
        
        public static string Positive_Access_Rules {
            get {
                return ResourceManager.GetString("Positive_Access_Rules", resourceCulture);
            }
        }
        
        public static string Prescale {
            get {
                return ResourceManager.GetString("Prescale", resourceCulture);
            }
        }
        
        public static string Present_Value {
            get {
                return ResourceManager.GetString("Present_Value", resourceCulture);
            }
        }
        
        public static string Priority {
            get {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }
        
        public static string Priority_Array {
            get {
                return ResourceManager.GetString("Priority_Array", resourceCulture);
            }
        }
        
        public static string Priority_For_Writing {
            get {
                return ResourceManager.GetString("Priority_For_Writing", resourceCulture);
            }
        }
        
        public static string Profile_Name {
            get {
                return ResourceManager.GetString("Profile_Name", resourceCulture);
            }
        }
        
        public static string Program_Change {
            get {
                return ResourceManager.GetString("Program_Change", resourceCulture);
            }
        }
        
        public static string Program_Location {
            get {
                return ResourceManager.GetString("Program_Location", resourceCulture);
            }
        }
        
        public static string Program_State {
            get {
                return ResourceManager.GetString("Program_State", resourceCulture);
            }
        }
        
        public static string Proportional_Constant {
            get {
                return ResourceManager.GetString("Proportional_Constant", resourceCulture);
            }
        }
        
        public static string Proportional_Constant_Units {
            get {
                return ResourceManager.GetString("Proportional_Constant_Units", resourceCulture);
            }
        }
        
        public static string Protocol_Object_Types_Supported {
            get {
                return ResourceManager.GetString("Protocol_Object_Types_Supported", resourceCulture);
            }
        }
        
        public static string Protocol_Revision {
            get {
                return ResourceManager.GetString("Protocol_Revision", resourceCulture);
            }
        }
        
        public static string Protocol_Services_Supported {
            get {
                return ResourceManager.GetString("Protocol_Services_Supported", resourceCulture);
            }
        }
        
        public static string Protocol_Version {
            get {
                return ResourceManager.GetString("Protocol_Version", resourceCulture);
            }
        }
        
        public static string Pulse_Rate {
            get {
                return ResourceManager.GetString("Pulse_Rate", resourceCulture);
            }
        }
        
        public static string Read_Only {
            get {
                return ResourceManager.GetString("Read_Only", resourceCulture);
            }
        }
        
        public static string Reason_For_Disable {
            get {
                return ResourceManager.GetString("Reason_For_Disable", resourceCulture);
            }
        }
        
        public static string Reason_For_Halt {
            get {
                return ResourceManager.GetString("Reason_For_Halt", resourceCulture);
            }
        }
        
        public static string Recipient_List {
            get {
                return ResourceManager.GetString("Recipient_List", resourceCulture);
            }
        }
        
        public static string Record_Count {
            get {
                return ResourceManager.GetString("Record_Count", resourceCulture);
            }
        }
        
        public static string Records_Since_Notification {
            get {
                return ResourceManager.GetString("Records_Since_Notification", resourceCulture);
            }
        }
        
        public static string Reliability {
            get {
                return ResourceManager.GetString("Reliability", resourceCulture);
            }
        }
        
        public static string Relinquish_Default {
            get {
                return ResourceManager.GetString("Relinquish_Default", resourceCulture);
            }
        }
        
        public static string Requested_Shed_Level {
            get {
                return ResourceManager.GetString("Requested_Shed_Level", resourceCulture);
            }
        }
        
        public static string Requested_Update_Interval {
            get {
                return ResourceManager.GetString("Requested_Update_Interval", resourceCulture);
            }
        }
        
        public static string Resolution {
            get {
                return ResourceManager.GetString("Resolution", resourceCulture);
            }
        }
        
        public static string Restart_Notification_Recipients {
            get {
                return ResourceManager.GetString("Restart_Notification_Recipients", resourceCulture);
            }
        }
        
        public static string Restore_Completion_Time {
            get {
                return ResourceManager.GetString("Restore_Completion_Time", resourceCulture);
            }
        }
        
        public static string Restore_Preparation_Time {
            get {
                return ResourceManager.GetString("Restore_Preparation_Time", resourceCulture);
            }
        }
        
        public static string Scale {
            get {
                return ResourceManager.GetString("Scale", resourceCulture);
            }
        }
        
        public static string Scale_Factor {
            get {
                return ResourceManager.GetString("Scale_Factor", resourceCulture);
            }
        }
        
        public static string Schedule_Default {
            get {
                return ResourceManager.GetString("Schedule_Default", resourceCulture);
            }
        }
        
        public static string Secured_Status {
            get {
                return ResourceManager.GetString("Secured_Status", resourceCulture);
            }
        }
        
        public static string Security_PDU_Timeout {
            get {
                return ResourceManager.GetString("Security_PDU_Timeout", resourceCulture);
            }
        }
        
        public static string Security_Time_Window {
            get {
                return ResourceManager.GetString("Security_Time_Window", resourceCulture);
            }
        }
        
        public static string Segmentation_Supported {
            get {
                return ResourceManager.GetString("Segmentation_Supported", resourceCulture);
            }
        }
        
        public static string Setpoint {
            get {
                return ResourceManager.GetString("Setpoint", resourceCulture);
            }
        }
        
        public static string Setpoint_Reference {
            get {
                return ResourceManager.GetString("Setpoint_Reference", resourceCulture);
            }
        }
        
        public static string Setting {
            get {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
        
        public static string Shed_Duration {
            get {
                return ResourceManager.GetString("Shed_Duration", resourceCulture);
            }
        }
        
        public static string Shed_Level_Descriptions {
            get {
                return ResourceManager.GetString("Shed_Level_Descriptions", resourceCulture);
            }
        }
        
        public static string Shed_Levels {
            get {
                return ResourceManager.GetString("Shed_Levels", resourceCulture);
            }
        }
        
        public static string Silenced {
            get {
                return ResourceManager.GetString("Silenced", resourceCulture);
            }
        }
        
        public static string Slave_Address_Binding {
            get {
                return ResourceManager.GetString("Slave_Address_Binding", resourceCulture);
            }
        }
        
        public static string Slave_Proxy_Enable {
            get {
                return ResourceManager.GetString("Slave_Proxy_Enable", resourceCulture);
            }
        }
        
        public static string Start_Time {
            get {
                return ResourceManager.GetString("Start_Time", resourceCulture);
            }
        }
        
        public static string State_Description {
            get {
                return ResourceManager.GetString("State_Description", resourceCulture);
            }
        }
        
        public static string State_Text {
            get {
                return ResourceManager.GetString("State_Text", resourceCulture);
            }
        }
        
        public static string Status_Flags {
            get {
                return ResourceManager.GetString("Status_Flags", resourceCulture);
            }
        }
        
        public static string Stop_Time {
            get {
                return ResourceManager.GetString("Stop_Time", resourceCulture);
            }
        }
        
        public static string Stop_When_Full {
            get {
                return ResourceManager.GetString("Stop_When_Full", resourceCulture);
            }
        }
        
        public static string Structured_Object_List {
            get {
                return ResourceManager.GetString("Structured_Object_List", resourceCulture);
            }
        }
        
        public static string Subordinate_Annotations {
            get {
                return ResourceManager.GetString("Subordinate_Annotations", resourceCulture);
            }
        }
        
        public static string Subordinate_List {
            get {
                return ResourceManager.GetString("Subordinate_List", resourceCulture);
            }
        }
        
        public static string Supported_Format_Classes {
            get {
                return ResourceManager.GetString("Supported_Format_Classes", resourceCulture);
            }
        }
        
        public static string Supported_Formats {
            get {
                return ResourceManager.GetString("Supported_Formats", resourceCulture);
            }
        }
        
        public static string Supported_Security_Algorithms {
            get {
                return ResourceManager.GetString("Supported_Security_Algorithms", resourceCulture);
            }
        }
        
        public static string System_Status {
            get {
                return ResourceManager.GetString("System_Status", resourceCulture);
            }
        }
        
        public static string Threat_Authority {
            get {
                return ResourceManager.GetString("Threat_Authority", resourceCulture);
            }
        }
        
        public static string Threat_Level {
            get {
                return ResourceManager.GetString("Threat_Level", resourceCulture);
            }
        }
        
        public static string Time_Delay {
            get {
                return ResourceManager.GetString("Time_Delay", resourceCulture);
            }
        }
        
        public static string Time_Of_Active_Time_Reset {
            get {
                return ResourceManager.GetString("Time_Of_Active_Time_Reset", resourceCulture);
            }
        }
        
        public static string Time_Of_Device_Restart {
            get {
                return ResourceManager.GetString("Time_Of_Device_Restart", resourceCulture);
            }
        }
        
        public static string Time_Of_State_Count_Reset {
            get {
                return ResourceManager.GetString("Time_Of_State_Count_Reset", resourceCulture);
            }
        }
        
        public static string Time_Synchronization_Interval {
            get {
                return ResourceManager.GetString("Time_Synchronization_Interval", resourceCulture);
            }
        }
        
        public static string Time_Synchronization_Recipients {
            get {
                return ResourceManager.GetString("Time_Synchronization_Recipients", resourceCulture);
            }
        }
        
        public static string Total_Record_Count {
            get {
                return ResourceManager.GetString("Total_Record_Count", resourceCulture);
            }
        }
        
        public static string Trace_Flag {
            get {
                return ResourceManager.GetString("Trace_Flag", resourceCulture);
            }
        }
        
        public static string Tracking_Value {
            get {
                return ResourceManager.GetString("Tracking_Value", resourceCulture);
            }
        }
        
        public static string Transaction_Notification_Class {
            get {
                return ResourceManager.GetString("Transaction_Notification_Class", resourceCulture);
            }
        }
        
        public static string Trigger {
            get {
                return ResourceManager.GetString("Trigger", resourceCulture);
            }
        }
        
        public static string Units {
            get {
                return ResourceManager.GetString("Units", resourceCulture);
            }
        }
        
        public static string Update_Interval {
            get {
                return ResourceManager.GetString("Update_Interval", resourceCulture);
            }
        }
        
        public static string Update_Key_Set_Timeout {
            get {
                return ResourceManager.GetString("Update_Key_Set_Timeout", resourceCulture);
            }
        }
        
        public static string Update_Time {
            get {
                return ResourceManager.GetString("Update_Time", resourceCulture);
            }
        }
        
        public static string User_External_Identifier {
            get {
                return ResourceManager.GetString("User_External_Identifier", resourceCulture);
            }
        }
        
        public static string User_Information_Reference {
            get {
                return ResourceManager.GetString("User_Information_Reference", resourceCulture);
            }
        }
        
        public static string User_Name {
            get {
                return ResourceManager.GetString("User_Name", resourceCulture);
            }
        }
        
        public static string User_Type {
            get {
                return ResourceManager.GetString("User_Type", resourceCulture);
            }
        }
        
        public static string Uses_Remaining {
            get {
                return ResourceManager.GetString("Uses_Remaining", resourceCulture);
            }
        }
        
        public static string UTC_Offset {
            get {
                return ResourceManager.GetString("UTC_Offset", resourceCulture);
            }
        }
        
        public static string UTC_Time_Synchronization_Recipients {
            get {
                return ResourceManager.GetString("UTC_Time_Synchronization_Recipients", resourceCulture);
            }
        }
        
        public static string Value_Before_Change {
            get {
                return ResourceManager.GetString("Value_Before_Change", resourceCulture);
            }
        }
        
        public static string Value_Change_Time {
            get {
                return ResourceManager.GetString("Value_Change_Time", resourceCulture);
            }
        }
        
        public static string Value_Set {
            get {
                return ResourceManager.GetString("Value_Set", resourceCulture);
            }
        }
        
        public static string Vendor_Identifier {
            get {
                return ResourceManager.GetString("Vendor_Identifier", resourceCulture);
            }
        }
        
        public static string Vendor_Name {
            get {
                return ResourceManager.GetString("Vendor_Name", resourceCulture);
            }
        }
        
        public static string Verification_Time {
            get {
                return ResourceManager.GetString("Verification_Time", resourceCulture);
            }
        }
        
        public static string VT_Classes_Supported {
            get {
                return ResourceManager.GetString("VT_Classes_Supported", resourceCulture);
            }
        }
        
        public static string Weekly_Schedule {
            get {
                return ResourceManager.GetString("Weekly_Schedule", resourceCulture);
            }
        }
        
        public static string Zone_From {
            get {
                return ResourceManager.GetString("Zone_From", resourceCulture);
            }
        }
        
        public static string Zone_Members {
            get {
                return ResourceManager.GetString("Zone_Members", resourceCulture);
            }
        }
        
        public static string Zone_To {
            get {
                return ResourceManager.GetString("Zone_To", resourceCulture);
            }
        }
    }
}
