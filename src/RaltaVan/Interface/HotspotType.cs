namespace RaltaVan.Interface
{
    /// <summary>
    /// NORMAL is 0, the default of an unset field.
    /// </summary>
    public enum HotspotType { NORMAL, EXIT }
}
