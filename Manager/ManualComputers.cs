/*
 * Adds one manually entered computer to the staging table and saves it at once in a context that
 * is disposed afterwards.
 */
using AssetMan.Data;

namespace Manager
{
    public class ManualComputers
    {
        public static void AddComputer(tbl_manual_stage computer)
        {
            using (var context = new assetdbEntities())
            {
                context.tbl_manual_stage.Add(computer);
                context.SaveChanges();
            }
        }
    }
}
