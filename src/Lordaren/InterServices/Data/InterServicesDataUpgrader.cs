using System;
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using System.Reflection;

namespace Lordaren.InterServices.Data
{
    /// <summary>
    /// Upgrades the database named by LordarenDatabases.InterServicesNew, taking its migration
    /// steps from this class's assembly.
    /// </summary>
    public class InterServicesDataUpgrader : BaseSqlServerDapperUpgrader<SqlServerDapperWorker, BaseSqlServerDapperUpdater>
    {
        public InterServicesDataUpgrader(VersionDbDictionary dbDic, IServiceProvider serviceProvider)
                : base(LordarenDatabases.InterServicesNew, serviceProvider, 300, dbDic)
        {
        }
        /// <summary>
        /// Migration classes are looked up in the assembly returned here, so they must stay in this
        /// project.
        /// </summary>
        public override Assembly DefineRunningAssembly()
        {
            return typeof(InterServicesDataUpgrader).Assembly;
        }
    }
}
