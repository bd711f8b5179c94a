/*
 * Creates the roles r_ReadData and r_ManageData, grants them SELECT, or SELECT with INSERT,
 * UPDATE, DELETE and EXECUTE, on the dbo, muse, octave and remote schemas, and then moves
 * app_manager, reader_one and reader_two from the fixed db_datareader and db_datawriter roles onto
 * them, with every command queued in order.
 */
using System;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.InterServices.Data.Migrations;

internal class Migrate0009To0010 : BaseSqlServerDapperUpdater
{
    public Migrate0009To0010(IServiceProvider serviceProvider) : base(LordarenDatabases.InterServicesNew, serviceProvider)
    {
    }

    protected override void FillSqlCommands()
    {
        Enqueue("CREATE ROLE r_ReadData");
        Enqueue("CREATE ROLE r_ManageData");
        Enqueue("GRANT SELECT ON SCHEMA::[dbo] TO r_ReadData");
        Enqueue("GRANT SELECT ON SCHEMA::[muse] TO r_ReadData");
        Enqueue("GRANT SELECT ON SCHEMA::[octave] TO r_ReadData");
        Enqueue("GRANT SELECT ON SCHEMA::[remote] TO r_ReadData");
        Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[dbo] TO r_ManageData");
        Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[muse] TO r_ManageData");
        Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[octave] TO r_ManageData");
        Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[remote] TO r_ManageData");
        // Roles are created and granted before any membership change because ADD MEMBER fails on a
        // role that does not exist; after these drops, the users' role-based access is limited to
        // what the four schema grants give.
        Enqueue("ALTER ROLE db_datareader DROP MEMBER app_manager;");
        Enqueue("ALTER ROLE db_datawriter DROP MEMBER app_manager;");
        Enqueue("ALTER ROLE r_ManageData ADD MEMBER app_manager;");
        Enqueue("ALTER ROLE db_datareader DROP MEMBER reader_one;");
        Enqueue("ALTER ROLE r_ReadData ADD MEMBER reader_one;");
        Enqueue("ALTER ROLE db_datareader DROP MEMBER reader_two;");
        Enqueue("ALTER ROLE r_ReadData ADD MEMBER reader_two;");
    }
}
