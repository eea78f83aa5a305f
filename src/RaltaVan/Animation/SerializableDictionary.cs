using System.Collections.Generic;

namespace RaltaVan.Animation
{
    /// <summary>
    /// Adds nothing to Dictionary; only the Serializable attribute differs.
    /// </summary>
    [System.Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue> { }
}
