/*
 * Records a migration id together with the created and last updated times of its row.
 */
using System;

namespace BelraVio.OutlookConnectUp.DbModel
{
    public class DbMigration
    {
        public int Id { get; set; }
        public int MigrationId { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateUpdated { get; set; }
    }
}
