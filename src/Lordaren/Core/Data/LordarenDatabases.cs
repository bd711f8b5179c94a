namespace Lordaren.Core.Data
{
    /// <summary>
    /// The databases of the Lordaren services that the upgrade steps name: the one they upgrade
    /// and the neighbours their synonyms point into.
    /// </summary>
    public enum LordarenDatabases
    {
        InterServicesNew,
        Elevage,
        InfraElevage,
        ArsoePerf
    }
}
