// Stub: small working replacement of the maker's GallaTor.Data library (see README.md).
using Microsoft.Data.SqlClient;

namespace GallaTor.Data;

/// <summary>
/// The connection string of each database of this installation, keyed by the database enum
/// value. The host registers it in the service provider.
/// </summary>
public class DBStore : Dictionary<Enum, string>
{
    /// <summary>The database named in the connection string of <paramref name="database"/>.</summary>
    public string DatabaseName(Enum database) => new SqlConnectionStringBuilder(this[database]).InitialCatalog;
}
