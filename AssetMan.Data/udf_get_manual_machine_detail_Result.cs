/*
 * Holds one row of the udf_get_manual_machine_detail function query, with the same machine columns
 * as tbl_manual_stage minus data_id, upload_version and record_status_id.
 */
namespace AssetMan.Data
{
    using System;

    public class udf_get_manual_machine_detail_Result
    {
        /// <summary>
        /// machine_id is nullable in this shape, unlike the non-nullable timestamps and
        /// is_machine_active below it.
        /// </summary>
        public Nullable<int> machine_id { get; set; }
        public System.DateTime create_timestamp { get; set; }
        public System.DateTime modify_timestamp { get; set; }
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
