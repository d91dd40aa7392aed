/*
 * Holds one row of the result set that assetdbEntities.ad_process_test_manually reads back, with
 * each property filled from the column of the same name.
 */
namespace AssetMan.Data
{
    using System;
    
    public class ad_process_test_manually_Result
    {
        public int data_id { get; set; }
        public Nullable<int> machine_id { get; set; }
        public Nullable<int> upload_version { get; set; }
        public int record_status_id { get; set; }
        /// <summary>
        /// Unlike the matching tbl_ad_stage columns, both timestamps are non-nullable here, so a
        /// NULL in either column makes materialization of that row throw.
        /// </summary>
        public System.DateTime create_timestamp { get; set; }
        public System.DateTime modify_timestamp { get; set; }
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
