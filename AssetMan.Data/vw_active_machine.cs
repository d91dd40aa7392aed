/*
 * Maps one row of the active-machine view: machine id and name, is_active, the is_src_ad and
 * is_src_sccm flags, and a nullable logon time and age_in_days.
 */
namespace AssetMan.Data
{
    using System;
    
    public class vw_active_machine
    {
        public int machine_id { get; set; }
        public string machine_name { get; set; }
        public bool is_active { get; set; }
        public bool is_src_ad { get; set; }
        public bool is_src_sccm { get; set; }
        public Nullable<System.DateTime> last_logon_timestamp { get; set; }
        public Nullable<int> age_in_days { get; set; }
    }
}
