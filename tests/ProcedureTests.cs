/*
 * Calls the database's stored procedures, views and table functions directly through
 * assetdbEntities. Source tables are seeded with raw SQL, and the staged and published rows are
 * then checked. Parallelization is disabled for the assembly, so tests that share the one database
 * run one at a time. Each pipeline's procedures are called in a fixed order: upload version, then
 * the numbered population steps, then stage and production processing.
 */
using System;
using System.Data.Entity.Core.Objects;
using System.Linq;
using AssetMan.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProcedureTests
{
    internal static void Sql(string sql, params object[] values)
    {
        using (var db = new assetdbEntities())
        {
            db.Database.ExecuteSqlCommand(sql, values);
        }
    }

    [Fact]
    public void AdProceduresStageAndPublishTheDirectorySources()
    {
        var logon = new DateTime(2026, 3, 4);
        // The indices are not in column order: AD1 takes @p0 with logon @p2, while AD6 and AD7
        // take @p1 and @p3 with no logon time.
        Sql("INSERT INTO ad_directory (ad_no, machine_name, last_logon_timestamp) VALUES (1, @p0, @p2), (6, @p1, NULL), (7, @p3, NULL)", "AD1", "AD6", logon, "AD7");
        using (var db = new assetdbEntities())
        {
            db.usp_ad_init_upload_version();
            db.usp_ad01_populate_init_stage_data();
            db.usp_ad02_populate_init_stage_data();
            db.usp_ad03_populate_init_stage_data();
            db.usp_ad04_populate_init_stage_data();
            db.usp_ad05_populate_init_stage_data();
            db.usp_ad06_populate_init_stage_data();
            var staged = db.ad_process_test_manually().Where(s => s.machine_name.StartsWith("AD")).ToList();
            // Only AD1 and AD6 come back, so the AD7 row with ad_no 7 is not staged by these six
            // procedures.
            Assert.Equal(new[] { "AD1", "AD6" }, staged.Select(s => s.machine_name).OrderBy(n => n));
            Assert.All(staged, s => Assert.NotNull(s.machine_id));
            db.usp_ad_process_production();
            var active = db.vw_active_machine.Where(m => m.is_src_ad).ToList();
            var ad1 = active.Single(m => m.machine_name == "AD1");
            // TimeSpan.Days truncates, so a logon ten and a half days ago is expected to give an
            // age of 10.
            Assert.Equal(new object[] { logon, (DateTime.Now - logon).Days }, new object[] { ad1.last_logon_timestamp, ad1.age_in_days });
            // AD6 was inserted with a NULL logon time, so its age stays null.
            Assert.Null(active.Single(m => m.machine_name == "AD6").age_in_days);
        }
    }

    [Fact]
    public void SccmProceduresExtractStageAndReplaceProductionRows()
    {
        Sql("INSERT INTO sccm.system VALUES (1, @p0, @p2), (2, @p1, NULL)", "SC1", "SC2", new DateTime(2026, 5, 6));
        // SC1's disks carry 10 and 100, and 5 and 50, which the storage view sums to 15/150; SC2's
        // single disk gives 1/2.
        Sql("INSERT INTO sccm.disk VALUES (1, @p0, 10, 100), (1, @p1, 5, 50), (2, @p0, 1, 2)", "C:", "D:");
        Sql("INSERT INTO sccm.software_product VALUES (1, @p0, @p1)", "Office", "16");
        using (var db = new assetdbEntities())
        {
            // The whole extract, stage and production sequence runs twice over the same source
            // rows. Single on SC1 and on the Office product, and ToDictionary below, then require
            // that the second run replaces rows rather than adding copies.
            for (var run = 0; run < 2; run++)
            {
                db.usp_sccm_extract_init();
                db.usp_sccm_extract_system();
                db.usp_sccm_extract_collection_members();
                db.usp_sccm_extract_computer_system();
                db.usp_sccm_extract_disk();
                db.usp_sccm_extract_Network();
                db.usp_sccm_extract_operating_system();
                db.usp_sccm_extract_pc_bios();
                db.usp_sccm_extract_physical_media();
                db.usp_sccm_extract_processor();
                db.usp_sccm_extract_software_inventory();
                db.usp_sccm_extract_software_product();
                db.usp_sccm_init_upload_version();
                db.usp_sccm01_populate_init_stage_data();
                db.usp_sccm02_populate_init_stage_data();
                db.usp_sccm03_populate_init_stage_data();
                db.usp_sccm_process_stage();
                db.usp_sccm_process_production();
            }
            var active = db.vw_active_machine.Where(m => m.is_src_sccm).ToList();
            Assert.Equal(new DateTime(2026, 5, 6), active.Single(m => m.machine_name == "SC1").last_logon_timestamp);
            Assert.Contains(active, m => m.machine_name == "SC2");
            var storage = db.vw_storage_utilization.ToList().ToDictionary(s => s.machine_name, s => s.availability + "/" + s.size);
            Assert.Equal(new[] { "15/150", "1/2" }, new[] { storage["SC1"], storage["SC2"] });
            Assert.Equal("16", db.vw_machine_software_product.ToList().Single(p => p.machine_name == "SC1" && p.product_name == "Office").product_version);
        }
    }

    [Fact]
    public void ManualProceduresCreateAndUpdateManualMachines()
    {
        using (var db = new assetdbEntities())
        {
            // Each ObjectParameter receives an output value when a call returns; status is reused,
            // so each assertion reads the latest call's result.
            var status = new ObjectParameter("tran_status", typeof(int));
            var machineId = new ObjectParameter("machine_id", typeof(int));
            var dataId = new ObjectParameter("data_id", typeof(int));
            db.usp_manual_is_machine_exist("MAN1", status);
            Assert.Equal(0, status.Value);
            db.usp_manual_create_global_machine_id("MAN1", status, machineId);
            var made = new[] { status.Value, machineId.Value };
            db.usp_manual_is_machine_exist("MAN1", status);
            Assert.Equal(1, status.Value);
            db.usp_manual_create_global_machine_id("MAN1", status, machineId);
            // The first create gives status 1 and a new id; a second create for the same name
            // gives status 0 and the same id.
            Assert.Equal(new[] { 1, made[1], 0, made[1] }, made.Concat(new[] { status.Value, machineId.Value }));

            db.usp_manual_create(status, dataId, true, "MAN2", "S1", "example.com", "Lab", "10.0.0.2", "D1", "ann", null, "M1", "8GB", "x64", "OS1");
            Assert.Equal(1, status.Value);
            Assert.IsType<int>(dataId.Value);
            // MAN1 already exists from the calls above, and this create reports status 0.
            db.usp_manual_create(status, dataId, true, "MAN1", "S1", null, null, null, null, null, null, null, null, null, null);
            Assert.Equal(0, status.Value);

            // Updates the MAN2 row named by dataId from the create above: serial S2, user bob,
            // model M2, memory 16GB, inactive.
            db.usp_manual_update(DateTime.Now, false, "MAN2", "S2", "example.com", "Lab", "10.0.0.2", "D1", "bob", null, "M2", "16GB", "x64", "OS1", dataId, status);
            Assert.Equal(1, status.Value);
            var id = db.vw_manual_machine.Where(m => m.machine_name == "MAN2").ToList().Single().machine_id;
            var detail = db.udf_get_manual_machine_detail(id).ToList().Single();
            Assert.Equal(new object[] { "S2", "bob", "16GB", false }, new object[] { detail.machine_serial, detail.last_logon_user, detail.memory, detail.is_machine_active });
            // Only the updated M2 row is returned; no M1 row remains for the machine.
            Assert.Single(db.udf_get_manual_machine_detail(id).Where(d => d.model == "M2").ToList());
            Assert.Empty(db.udf_get_manual_machine_detail(id).Where(d => d.model == "M1").ToList());
            Assert.Empty(db.udf_get_manual_machine_detail(null).ToList());
            // An update naming a machine that does not exist reports status 0.
            db.usp_manual_update(DateTime.Now, true, "NOPE", null, null, null, null, null, null, null, null, null, null, null, dataId, status);
            Assert.Equal(0, status.Value);
        }
    }

    [Fact]
    public void ImportStatusShowsTheNewestVersionOfEachSource()
    {
        // Clears upload_version so that the only version row is the SCCM one added next, which
        // leaves AD with no import time.
        Sql("DELETE FROM upload_version");
        using (var db = new assetdbEntities())
        {
            db.usp_sccm_init_upload_version();
            var status = db.import_status().ToList().OrderBy(s => s.src).ToList();
            Assert.Equal(new[] { "AD", "SCCM" }, status.Select(s => s.src));
            Assert.Null(status[0].last_import_time);
            Assert.NotNull(db.import_status().Where(s => s.src == "SCCM").ToList().Single().last_import_time);
            var expected = db.vw_last_import.ToList().Select(i => i.src + i.last_import_time);
            // usp_import_status must return the same source and time pairs, in the same order, as
            // vw_last_import.
            Assert.Equal(expected, db.usp_import_status().ToList().Select(i => i.src + i.last_import_time));
        }
    }
}
