/*
 * Maps one row of the storage view; availability and size are nullable ints, so either may be
 * absent.
 */
namespace AssetMan.Data
{
    using System;
    
    public class vw_storage_utilization
    {
        public int machine_id { get; set; }
        public string machine_name { get; set; }
        public Nullable<int> availability { get; set; }
        public Nullable<int> size { get; set; }
    }
}
