/*
 * Holds one row of the import_status function query: a source name and its last import time, which
 * may be null.
 */
namespace AssetMan.Data
{
    using System;

    public class import_status_Result
    {
        public string src { get; set; }
        public Nullable<System.DateTime> last_import_time { get; set; }
    }
}
