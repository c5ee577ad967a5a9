/*
 * Builds the fixed list of IMigration objects that the app consumes when it runs. The list is
 * filled once in the constructor, and callers reach it only through the Migrations property. The
 * list keeps the order written here, which does not follow the dates in the class names: 20160113
 * comes after 20160614, and 20190917 comes before 20190916.
 */
using System.Collections.Generic;
using BelraVio.Support.Contracts;
using BelraVio.Support.Migrations;

namespace BelraVio.Support.Config
{
    public class MigrationsConfig
    {
        /// <summary>
        /// The private setter means only the constructor assigns the list, but callers can still
        /// add or remove entries through the returned List.
        /// </summary>
        public List<IMigration> Migrations { get; private set; }

        /// <summary>
        /// Each new MigrationsConfig builds its own fresh set of migration instances.
        /// </summary>
        public MigrationsConfig() 
        {
            /*
             * Add your 'Migration' implementations here, 
             * and they will be consumed / run when the app runs.
            */
            Migrations = new List<IMigration>
            {
                new Migration_20160211_AddCustomerNotesToPrivateApppointments(),
                new Migration_20160401_AddDurationColumToServices(),
                new Migration_20160614_addLocationRelatedTables(),
                new Migration_20160614_addEployeeLocationsRelatedTables(),
                new Migration_20160113_AddErrorCodeToUnSyncItemsTable(),
                new Migration_20160621_addClientMasterIDtoLocationTable(),
                new Migration_20160628_addServiceTypes(),
                new Migration_20160701_CreateTrackedAddonServicesTable(),
                new Migration_20160701_AddTrackedAddonServiceIdToTrackedAppointmentsTable(),
                new Migration_20161122_AddLastUpdatedTimestampToAppointments(),

                new Migration_20190730_AddIsPrivateToNapsTable(),
                new Migration_20190730_AddRoomIdToTrackedAppointmentsTable(),
                new Migration_20190730_AddRoomsRelatedTables(),
                new Migration_20190730_AddRoomsServiceRelatedTables(),
                new Migration_20190917_AddTimeZoneColumnsToTrackedLocationsTable(),
                new Migration_20190916_AddRecurrenceRuleToTrackedAppointmentsTable(),
                new Migration_20190916_AddRecurrenceRuleToRaptMaster(),
                new Migration_20190916_AddRecurringIdToTrackedAddonServicesTable(),
                new Migration_20200714_AddCalendarNameToRaptMaster(),
                new Migration_20200714_AddCalendarNameToTrackedAppointment(),
            };
        }
    }
}
