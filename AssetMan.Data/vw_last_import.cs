/*
 * Maps one row of the last-import view, the same shape as usp_import_status_Result.
 */
namespace AssetMan.Data
{
    using System;
    
    public class vw_last_import
    {
        public string src { get; set; }
        public System.DateTime last_import_time { get; set; }
    }
}
