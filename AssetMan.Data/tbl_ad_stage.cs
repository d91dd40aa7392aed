/*
 * Maps one row of the staging table exposed as assetdbEntities.tbl_ad_stage; instances loaded
 * through that set are change-tracked by the context that loaded them.
 */
namespace AssetMan.Data
{
    using System;
    
    public class tbl_ad_stage
    {
        public int data_id { get; set; }
        public Nullable<int> machine_id { get; set; }
        public Nullable<int> upload_version { get; set; }
        /// <summary>
        /// data_id and record_status_id are the only non-nullable numbers, while machine_id and
        /// upload_version may be null for a row.
        /// </summary>
        public int record_status_id { get; set; }
        public Nullable<System.DateTime> create_timestamp { get; set; }
        public Nullable<System.DateTime> modify_timestamp { get; set; }
        public string machine_name { get; set; }
        public string distinguished_name { get; set; }
        public string dns_hostname { get; set; }
        public string operating_system { get; set; }
        public string operating_system_version { get; set; }
        public string operating_system_service_pack { get; set; }
        public Nullable<System.DateTime> when_created { get; set; }
        public Nullable<System.DateTime> pwd_last_set { get; set; }
        public Nullable<System.DateTime> last_logon_timestamp { get; set; }
    }
}
