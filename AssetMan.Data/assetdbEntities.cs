/*
 * Gives the rest of the program its database access through Entity Framework's DbContext: typed
 * sets over five views and two staging tables, plus one wrapper per stored procedure or composable
 * function. Every wrapper reaches the underlying ObjectContext through IObjectContextAdapter and
 * calls it by function-import name, so those names must match the mapping metadata exactly.
 * Procedure wrappers run at once and return either a row count or a one-pass result, while the two
 * function wrappers return deferred queries that run only when enumerated. Inputs are wrapped in
 * ObjectParameter objects, and output values come back through ObjectParameter arguments the
 * caller creates and reads after the call.
 */
namespace AssetMan.Data
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Linq;
    
    /// <summary>
    /// DbContext is not thread-safe, so give each unit of work its own instance and dispose it when
    /// done; all sets and wrappers on one instance share its connection.
    /// </summary>
    public class assetdbEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look up a connection string called
        /// assetdbEntities in the application configuration and fail if none exists, instead of
        /// treating the text as a database name or connection string.
        /// </summary>
        public assetdbEntities()
            : base("name=assetdbEntities")
        {
        }
    
        /// <summary>
        /// The model is meant to come from the mapping metadata named in the connection string; if
        /// Entity Framework instead tries to build it from these classes by convention, this method
        /// runs and the exception stops it before any query is sent.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// LINQ queries on these sets are translated to SQL only when enumerated, so filters added
        /// before enumeration run in the database rather than in memory.
        /// </summary>
        public DbSet<vw_active_machine> vw_active_machine { get; set; }
        public DbSet<vw_last_import> vw_last_import { get; set; }
        public DbSet<vw_machine_software_product> vw_machine_software_product { get; set; }
        public DbSet<vw_manual_machine> vw_manual_machine { get; set; }
        public DbSet<vw_storage_utilization> vw_storage_utilization { get; set; }
        /// <summary>
        /// Apart from its key and bookkeeping columns, each row here has the same machine fields as
        /// the inputs of usp_manual_create and usp_manual_update.
        /// </summary>
        public DbSet<tbl_manual_stage> tbl_manual_stage { get; set; }
        /// <summary>
        /// Rows here share their column set with ad_process_test_manually_Result, though the two
        /// timestamps are nullable here and not there.
        /// </summary>
        public DbSet<tbl_ad_stage> tbl_ad_stage { get; set; }
    
        /// <summary>
        /// Runs the procedure with no parameters and returns the rows-affected count that
        /// ExecuteFunction reports, which can be -1 when the procedure turns row counting off; the
        /// same holds for every parameterless int wrapper below.
        /// </summary>
        public virtual int usp_ad_process_production()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_ad_process_production");
        }
    
        public virtual int usp_ad_process_stage()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_ad_process_stage");
        }
    
        /// <summary>
        /// The procedure runs when this is called, but rows are materialized as the ObjectResult is
        /// enumerated; it can be enumerated only once, so copy it with ToList if the rows are
        /// needed again.
        /// </summary>
        public virtual ObjectResult<ad_process_test_manually_Result> ad_process_test_manually()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ad_process_test_manually_Result>("ad_process_test_manually");
        }
    
        /// <summary>
        /// The EdmFunction attribute ties this method to the function import_status in the
        /// assetdbEntities container, so the call can also sit inside a larger LINQ query; on its
        /// own, CreateQuery builds an argument-free Entity SQL query that runs only when
        /// enumerated.
        /// </summary>
        [EdmFunction("assetdbEntities", "import_status")]
        public virtual IQueryable<import_status_Result> import_status()
        {
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<import_status_Result>("[assetdbEntities].[import_status]()");
        }
    
        [EdmFunction("assetdbEntities", "udf_get_manual_machine_detail")]
        public virtual IQueryable<udf_get_manual_machine_detail_Result> udf_get_manual_machine_detail(Nullable<int> machine_id)
        {
            // A null machine_id still yields a parameter, typed as int with no value, because the
            // @machine_id placeholder needs a typed binding; the function then receives NULL. For
            // example, 42 binds as int 42 and null binds as an int-typed NULL.
            var machine_idParameter = machine_id.HasValue ?
                new ObjectParameter("machine_id", machine_id) :
                new ObjectParameter("machine_id", typeof(int));
    
            // The parameter name machine_id must match the @machine_id placeholder in the Entity
            // SQL text, or the query fails when it is enumerated.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<udf_get_manual_machine_detail_Result>("[assetdbEntities].[udf_get_manual_machine_detail](@machine_id)", machine_idParameter);
        }
    
        /// <summary>
        /// Takes no arguments and passes nothing but the procedure name; any state it prepares
        /// lives in the database, not in this context.
        /// </summary>
        public virtual int usp_ad_init_upload_version()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_ad_init_upload_version");
        }
    
        /// <summary>
        /// The six numbered AD stage wrappers are independent calls: nothing here enforces an order
        /// between them, so any sequence the database expects must be kept by the caller.
        /// </summary>
        public virtual int usp_ad01_populate_init_stage_data()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_ad01_populate_init_stage_data");
        }
    
        public virtual int usp_ad02_populate_init_stage_data()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_ad02_populate_init_stage_data");
        }
    
        public virtual int usp_ad03_populate_init_stage_data()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_ad03_populate_init_stage_data");
        }
    
        public virtual int usp_ad04_populate_init_stage_data()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_ad04_populate_init_stage_data");
        }
    
        public virtual int usp_ad05_populate_init_stage_data()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_ad05_populate_init_stage_data");
        }
    
        public virtual int usp_ad06_populate_init_stage_data()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_ad06_populate_init_stage_data");
        }
    
        public virtual ObjectResult<usp_import_status_Result> usp_import_status()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<usp_import_status_Result>("usp_import_status");
        }
    
        /// <summary>
        /// tran_status and data_id are handed to ExecuteFunction exactly as the caller built them,
        /// which lets the procedure write output values into them; create them with those exact
        /// names and the types the procedure declares, and read their Value after this returns.
        /// </summary>
        public virtual int usp_manual_create(ObjectParameter tran_status, ObjectParameter data_id, Nullable<bool> is_machine_active, string machine_name, string machine_serial, string domain, string location, string ip_address, string disk_serial, string last_logon_user, Nullable<System.DateTime> last_logon_date, string model, string memory, string processor, string operating_system)
        {
            // Each nullable or string input follows one rule: a value becomes a parameter carrying
            // it, and null becomes a parameter typed bool, string or DateTime with no value, so
            // the procedure gets an explicit NULL rather than a missing argument.
            var is_machine_activeParameter = is_machine_active.HasValue ?
                new ObjectParameter("is_machine_active", is_machine_active) :
                new ObjectParameter("is_machine_active", typeof(bool));
    
            var machine_nameParameter = machine_name != null ?
                new ObjectParameter("machine_name", machine_name) :
                new ObjectParameter("machine_name", typeof(string));
    
            var machine_serialParameter = machine_serial != null ?
                new ObjectParameter("machine_serial", machine_serial) :
                new ObjectParameter("machine_serial", typeof(string));
    
            var domainParameter = domain != null ?
                new ObjectParameter("domain", domain) :
                new ObjectParameter("domain", typeof(string));
    
            var locationParameter = location != null ?
                new ObjectParameter("location", location) :
                new ObjectParameter("location", typeof(string));
    
            var ip_addressParameter = ip_address != null ?
                new ObjectParameter("ip_address", ip_address) :
                new ObjectParameter("ip_address", typeof(string));
    
            var disk_serialParameter = disk_serial != null ?
                new ObjectParameter("disk_serial", disk_serial) :
                new ObjectParameter("disk_serial", typeof(string));
    
            var last_logon_userParameter = last_logon_user != null ?
                new ObjectParameter("last_logon_user", last_logon_user) :
                new ObjectParameter("last_logon_user", typeof(string));
    
            // A null last_logon_date is sent as a DateTime-typed NULL, matching the nullable
            // last_logon_date column of tbl_manual_stage.
            var last_logon_dateParameter = last_logon_date.HasValue ?
                new ObjectParameter("last_logon_date", last_logon_date) :
                new ObjectParameter("last_logon_date", typeof(System.DateTime));
    
            var modelParameter = model != null ?
                new ObjectParameter("model", model) :
                new ObjectParameter("model", typeof(string));
    
            var memoryParameter = memory != null ?
                new ObjectParameter("memory", memory) :
                new ObjectParameter("memory", typeof(string));
    
            var processorParameter = processor != null ?
                new ObjectParameter("processor", processor) :
                new ObjectParameter("processor", typeof(string));
    
            var operating_systemParameter = operating_system != null ?
                new ObjectParameter("operating_system", operating_system) :
                new ObjectParameter("operating_system", typeof(string));
    
            // Output values in tran_status and data_id are only filled in once this call has
            // finished executing the procedure.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_manual_create", tran_status, data_id, is_machine_activeParameter, machine_nameParameter, machine_serialParameter, domainParameter, locationParameter, ip_addressParameter, disk_serialParameter, last_logon_userParameter, last_logon_dateParameter, modelParameter, memoryParameter, processorParameter, operating_systemParameter);
        }
    
        /// <summary>
        /// machine_name is the only input; tran_status and machine_id are caller-created output
        /// parameters whose values are read after the call.
        /// </summary>
        public virtual int usp_manual_create_global_machine_id(string machine_name, ObjectParameter tran_status, ObjectParameter machine_id)
        {
            var machine_nameParameter = machine_name != null ?
                new ObjectParameter("machine_name", machine_name) :
                new ObjectParameter("machine_name", typeof(string));
    
            // The machine_name parameter is built with the same null rule as in usp_manual_create,
            // so a null name reaches the procedure as a string-typed NULL.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_manual_create_global_machine_id", machine_nameParameter, tran_status, machine_id);
        }
    
        /// <summary>
        /// Whatever the procedure reports about machine_name comes back through tran_status; the
        /// int return is only the rows-affected count.
        /// </summary>
        public virtual int usp_manual_is_machine_exist(string machine_name, ObjectParameter tran_status)
        {
            var machine_nameParameter = machine_name != null ?
                new ObjectParameter("machine_name", machine_name) :
                new ObjectParameter("machine_name", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_manual_is_machine_exist", machine_nameParameter, tran_status);
        }
    
        /// <summary>
        /// Takes the same machine inputs as usp_manual_create plus modify_timestamp, but places
        /// data_id and tran_status last instead of first, so positional callers must pass the
        /// output parameters at the end.
        /// </summary>
        public virtual int usp_manual_update(Nullable<System.DateTime> modify_timestamp, Nullable<bool> is_machine_active, string machine_name, string machine_serial, string domain, string location, string ip_address, string disk_serial, string last_logon_user, Nullable<System.DateTime> last_logon_date, string model, string memory, string processor, string operating_system, ObjectParameter data_id, ObjectParameter tran_status)
        {
            // A null modify_timestamp is sent as a DateTime-typed NULL under the same rule as the
            // other nullable inputs.
            var modify_timestampParameter = modify_timestamp.HasValue ?
                new ObjectParameter("modify_timestamp", modify_timestamp) :
                new ObjectParameter("modify_timestamp", typeof(System.DateTime));
    
            var is_machine_activeParameter = is_machine_active.HasValue ?
                new ObjectParameter("is_machine_active", is_machine_active) :
                new ObjectParameter("is_machine_active", typeof(bool));
    
            var machine_nameParameter = machine_name != null ?
                new ObjectParameter("machine_name", machine_name) :
                new ObjectParameter("machine_name", typeof(string));
    
            var machine_serialParameter = machine_serial != null ?
                new ObjectParameter("machine_serial", machine_serial) :
                new ObjectParameter("machine_serial", typeof(string));
    
            var domainParameter = domain != null ?
                new ObjectParameter("domain", domain) :
                new ObjectParameter("domain", typeof(string));
    
            var locationParameter = location != null ?
                new ObjectParameter("location", location) :
                new ObjectParameter("location", typeof(string));
    
            var ip_addressParameter = ip_address != null ?
                new ObjectParameter("ip_address", ip_address) :
                new ObjectParameter("ip_address", typeof(string));
    
            var disk_serialParameter = disk_serial != null ?
                new ObjectParameter("disk_serial", disk_serial) :
                new ObjectParameter("disk_serial", typeof(string));
    
            var last_logon_userParameter = last_logon_user != null ?
                new ObjectParameter("last_logon_user", last_logon_user) :
                new ObjectParameter("last_logon_user", typeof(string));
    
            var last_logon_dateParameter = last_logon_date.HasValue ?
                new ObjectParameter("last_logon_date", last_logon_date) :
                new ObjectParameter("last_logon_date", typeof(System.DateTime));
    
            var modelParameter = model != null ?
                new ObjectParameter("model", model) :
                new ObjectParameter("model", typeof(string));
    
            var memoryParameter = memory != null ?
                new ObjectParameter("memory", memory) :
                new ObjectParameter("memory", typeof(string));
    
            var processorParameter = processor != null ?
                new ObjectParameter("processor", processor) :
                new ObjectParameter("processor", typeof(string));
    
            var operating_systemParameter = operating_system != null ?
                new ObjectParameter("operating_system", operating_system) :
                new ObjectParameter("operating_system", typeof(string));
    
            // As with usp_manual_create, read data_id and tran_status only after this returns.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_manual_update", modify_timestampParameter, is_machine_activeParameter, machine_nameParameter, machine_serialParameter, domainParameter, locationParameter, ip_addressParameter, disk_serialParameter, last_logon_userParameter, last_logon_dateParameter, modelParameter, memoryParameter, processorParameter, operating_systemParameter, data_id, tran_status);
        }
    
        /// <summary>
        /// Each SCCM extract wrapper runs one parameterless procedure and returns its row count; as
        /// with the AD wrappers, the context fixes no sequence between them.
        /// </summary>
        public virtual int usp_sccm_extract_collection_members()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_collection_members");
        }
    
        public virtual int usp_sccm_extract_computer_system()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_computer_system");
        }
    
        public virtual int usp_sccm_extract_disk()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_disk");
        }
    
        /// <summary>
        /// This init wrapper is a separate call like the others; nothing in this class runs it
        /// automatically before the extract wrappers.
        /// </summary>
        public virtual int usp_sccm_extract_init()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_init");
        }
    
        public virtual int usp_sccm_extract_Network()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_Network");
        }
    
        public virtual int usp_sccm_extract_operating_system()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_operating_system");
        }
    
        public virtual int usp_sccm_extract_pc_bios()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_pc_bios");
        }
    
        public virtual int usp_sccm_extract_physical_media()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_physical_media");
        }
    
        public virtual int usp_sccm_extract_processor()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_processor");
        }
    
        public virtual int usp_sccm_extract_software_inventory()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_software_inventory");
        }
    
        public virtual int usp_sccm_extract_software_product()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_software_product");
        }
    
        public virtual int usp_sccm_extract_system()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_extract_system");
        }
    
        /// <summary>
        /// Takes no arguments and returns the rows-affected count; like usp_ad_init_upload_version,
        /// nothing here links it to later calls.
        /// </summary>
        public virtual int usp_sccm_init_upload_version()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_init_upload_version");
        }
    
        /// <summary>
        /// The process_prd wrappers cover computer system, disk and software product separately;
        /// each is independent and none calls another.
        /// </summary>
        public virtual int usp_sccm_process_prd_computer_system()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_process_prd_computer_system");
        }
    
        public virtual int usp_sccm_process_prd_disk()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_process_prd_disk");
        }
    
        public virtual int usp_sccm_process_prd_software_product()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_process_prd_software_product");
        }
    
        /// <summary>
        /// Runs the production procedure as a whole, separate from the three process_prd wrappers;
        /// calling both is the caller's choice.
        /// </summary>
        public virtual int usp_sccm_process_production()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_process_production");
        }
    
        /// <summary>
        /// Runs the stage procedure as a whole, separate from the three process_stage wrappers that
        /// follow.
        /// </summary>
        public virtual int usp_sccm_process_stage()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_process_stage");
        }
    
        public virtual int usp_sccm_process_stage_computer_system()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_process_stage_computer_system");
        }
    
        public virtual int usp_sccm_process_stage_disk()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_process_stage_disk");
        }
    
        public virtual int usp_sccm_process_stage_software_product()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm_process_stage_software_product");
        }
    
        /// <summary>
        /// The three numbered SCCM stage wrappers mirror the six AD ones: parameterless,
        /// independent and in no enforced order.
        /// </summary>
        public virtual int usp_sccm01_populate_init_stage_data()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm01_populate_init_stage_data");
        }
    
        public virtual int usp_sccm02_populate_init_stage_data()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm02_populate_init_stage_data");
        }
    
        public virtual int usp_sccm03_populate_init_stage_data()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("usp_sccm03_populate_init_stage_data");
        }
    }
}
