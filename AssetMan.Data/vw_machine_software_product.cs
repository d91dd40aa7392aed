/*
 * Maps one row of the view pairing a machine id and name with one product name and version.
 */
namespace AssetMan.Data
{
    public class vw_machine_software_product
    {
        public int machine_id { get; set; }
        public string machine_name { get; set; }
        public string product_name { get; set; }
        public string product_version { get; set; }
    }
}
