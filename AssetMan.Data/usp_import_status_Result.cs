/*
 * Holds one row from usp_import_status; unlike import_status_Result, last_import_time cannot be
 * null here.
 */
namespace AssetMan.Data
{
    using System;

    public class usp_import_status_Result
    {
        public string src { get; set; }
        public System.DateTime last_import_time { get; set; }
    }
}
