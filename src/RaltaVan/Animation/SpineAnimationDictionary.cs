/*
 * Serializable dictionary type mapping string keys to SpineAnimationInfo values.
 */
namespace RaltaVan.Animation
{
    [System.Serializable]
    public class SpineAnimationDictionary : SerializableDictionary<string, SpineAnimationInfo> { }
}
