/*
 * Serializable dictionary type mapping string keys to GeneralAnimation values.
 */
namespace RaltaVan.Animation
{
    [System.Serializable]
    public class AnimationDictionary : SerializableDictionary<string, GeneralAnimation> { }
}
