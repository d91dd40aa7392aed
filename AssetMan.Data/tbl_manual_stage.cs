/*
 * Maps one row of the manual staging table exposed as assetdbEntities.tbl_manual_stage; its
 * machine fields match the inputs of usp_manual_create and usp_manual_update.
 */
namespace AssetMan.Data
{
    using System;
    
    public class tbl_manual_stage
    {
        public int data_id { get; set; }
        public Nullable<int> machine_id { get; set; }
        public Nullable<int> upload_version { get; set; }
        public int record_status_id { get; set; }
        public System.DateTime create_timestamp { get; set; }
        public System.DateTime modify_timestamp { get; set; }
        /// <summary>
        /// is_machine_active is a plain bool here, while both procedures accept a nullable one, so
        /// a NULL sent through them cannot load into this property.
        /// </summary>
        public bool is_machine_active { get; set; }
        public string machine_name { get; set; }
        public string machine_serial { get; set; }
        public string domain { get; set; }
        public string location { get; set; }
        public string ip_address { get; set; }
        public string disk_serial { get; set; }
        public string last_logon_user { get; set; }
        public Nullable<System.DateTime> last_logon_date { get; set; }
        public string model { get; set; }
        public string memory { get; set; }
        public string processor { get; set; }
        public string operating_system { get; set; }
    }
}
