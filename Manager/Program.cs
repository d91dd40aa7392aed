using System;
using System.Linq;
using AssetMan.Data;

namespace Manager
{
    public class Program
    {
        /// <summary>
        /// With no arguments, imports the directory's computers; with "manual" and names, stages each as an active manual computer.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.FirstOrDefault() == "manual")
            {
                foreach (var name in args.Skip(1))
                {
                    ManualComputers.AddComputer(new tbl_manual_stage { machine_name = name, is_machine_active = true, create_timestamp = DateTime.Now, modify_timestamp = DateTime.Now });
                }
                return;
            }
            ADComputers.ExportComputers(ADComputers.GetAll());
            ADComputers.ExecuteCleanup();
        }
    }
}
