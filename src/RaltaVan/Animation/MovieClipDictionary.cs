/*
 * Serializable dictionary type mapping string keys to MovieClip values.
 */
namespace RaltaVan.Animation
{
    using Starling;

    [System.Serializable]
    public class MovieClipDictionary : SerializableDictionary<string, MovieClip> { }
}
