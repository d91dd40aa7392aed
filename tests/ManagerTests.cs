/*
 * Runs Manager's Main against the in-process asset API listener and the database, then reads rows
 * back through assetdbEntities to check what each mode stored. The import test starts the listener
 * before calling Main. It then points ADComputers.Uri elsewhere to force one failed export. It
 * sets Uri back to null and stops the listener before asserting.
 */
using System;
using System.IO;
using System.Linq;
using AssetMan.Data;
using Manager;
using Xunit;

public class ManagerTests
{
    /// <summary>
    /// Captures what run writes to Console by swapping in a new StringWriter before calling it.
    /// </summary>
    static string Output(Action run)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        run();
        return output.ToString();
    }

    [Fact]
    public void ImportTakesTheDirectoryComputersThroughTheApiIntoProductionAndCountsFailures()
    {
        var api = AssetApi.Program.Start();
        var output = Output(() => Program.Main(new string[0]));
        // The listener started above serves port 40532, not 40533, so exporting the single LOST
        // row counts as one failure.
        ADComputers.Uri = "http://localhost:40533";
        var lost = Output(() => ADComputers.ExportComputers(new[] { new tbl_ad_stage { machine_name = "LOST" } }));
        ADComputers.Uri = null;
        api.Stop();
        Assert.Contains("Success: 3 Failed: 0", output);
        Assert.Contains("Success: 0 Failed: 1", lost);
        using (var db = new assetdbEntities())
        {
            var srv = db.tbl_ad_stage.Where(s => s.machine_name == "SRV01").ToList().Single();
            Assert.Equal(new[] { "cn=SRV01,dc=example,dc=com", "srv01.example.com", "Windows Server 2016 Standard", "10.0 (14393)", "Service Pack 1" },
                new[] { srv.distinguished_name, srv.dns_hostname, srv.operating_system, srv.operating_system_version, srv.operating_system_service_pack });
            Assert.Equal(2, srv.record_status_id);
            var active = db.vw_active_machine.Where(m => m.is_src_ad).ToList().Select(m => m.machine_name);
            // Subset takes the superset first: it checks that PC01, PC02 and SRV01 are all among
            // the active directory machines, and other active machines may also appear.
            Assert.Subset(active.ToHashSet(), new[] { "PC01", "PC02", "SRV01" }.ToHashSet());
        }
    }

    [Fact]
    public void ManualStagesEachNameAsAnActiveComputer()
    {
        // The manual verb makes each following name one active tbl_manual_stage row, which the
        // count of 2 below checks.
        Program.Main(new[] { "manual", "MAN3", "MAN4" });
        using (var db = new assetdbEntities())
        {
            var staged = db.tbl_manual_stage.Where(s => s.machine_name == "MAN3" || s.machine_name == "MAN4").ToList();
            Assert.Equal(2, staged.Count(s => s.is_machine_active));
        }
    }
}
