using System;
using System.Linq;
using AssetMan.Data;
using Manager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataTests
{
    internal static void Sql(string sql, params object[] values)
    {
        using (var db = new assetdbEntities())
        {
            db.Database.ExecuteSqlCommand(sql, values);
        }
    }

    [Fact]
    public void ViewsReadRowsPutInWithSql()
    {
        Sql("INSERT INTO machine (machine_name, last_logon_timestamp, is_src_manual) VALUES (@p0, @p1, true), (@p2, NULL, false)", "V1", DateTime.Now.AddDays(-3).AddHours(-2), "V2");
        Sql("INSERT INTO machine_disk SELECT machine_id, 'C:', 10, 100 FROM machine WHERE machine_name = @p0 UNION ALL SELECT machine_id, 'D:', 5, 50 FROM machine WHERE machine_name = @p0", "V1");
        Sql("INSERT INTO machine_software_product SELECT machine_id, @p1, @p2 FROM machine WHERE machine_name = @p0", "V1", "Office", "16");
        Sql("INSERT INTO upload_version (src, create_timestamp) VALUES (@p0, @p1)", "VIEW", new DateTime(2026, 1, 2));
        using (var db = new assetdbEntities())
        {
            var active = db.vw_active_machine.Where(m => m.machine_name == "V1" || m.machine_name == "V2").ToList();
            Assert.Equal(3, active.Single(m => m.machine_name == "V1").age_in_days);
            Assert.Null(active.Single(m => m.machine_name == "V2").age_in_days);
            var storage = db.vw_storage_utilization.ToList().Single(s => s.machine_name == "V1");
            Assert.Equal(new int?[] { 15, 150 }, new[] { storage.availability, storage.size });
            Assert.Contains(db.vw_machine_software_product.ToList(), p => p.machine_name == "V1" && p.product_name == "Office" && p.product_version == "16");
            Assert.Contains(db.vw_manual_machine.ToList(), m => m.machine_name == "V1");
            Assert.DoesNotContain(db.vw_manual_machine.ToList(), m => m.machine_name == "V2");
            Assert.Equal(new DateTime(2026, 1, 2), db.vw_last_import.ToList().Single(i => i.src == "VIEW").last_import_time);
        }
    }

    [Fact]
    public void StageRowsAreStoredAndReadBack()
    {
        var manual = new tbl_manual_stage { machine_name = "M1", is_machine_active = true, create_timestamp = DateTime.Now, modify_timestamp = DateTime.Now, model = "X1" };
        ManualComputers.AddComputer(manual);
        Assert.NotEqual(0, manual.data_id);
        using (var db = new assetdbEntities())
        {
            Assert.Equal("X1", db.tbl_manual_stage.Where(s => s.data_id == manual.data_id).ToList().Single().model);
            var ad = db.tbl_ad_stage.Add(new tbl_ad_stage { machine_name = "A1", dns_hostname = "a1.example.com", create_timestamp = DateTime.Now, modify_timestamp = DateTime.Now });
            db.SaveChanges();
            Assert.Equal("a1.example.com", db.tbl_ad_stage.Where(s => s.data_id == ad.data_id).ToList().Single().dns_hostname);
        }
    }
}
