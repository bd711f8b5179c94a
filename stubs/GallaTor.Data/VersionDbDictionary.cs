// Stub: small working replacement of the maker's GallaTor.Data library (see README.md).
namespace GallaTor.Data;

/// <summary>
/// The known schema version of each database, keyed by the database enum value. An upgrader
/// reads its own entry and its steps' neighbours here, and writes its own entry after each step.
/// </summary>
public class VersionDbDictionary : Dictionary<Enum, int>
{
}
