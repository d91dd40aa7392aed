/*
 * Maps one row of the manual-machine view, holding only a machine id and name.
 */
namespace AssetMan.Data
{
    public class vw_manual_machine
    {
        public int machine_id { get; set; }
        public string machine_name { get; set; }
    }
}
