/*
 * Serializable dictionary type mapping string keys to AnimationSubLayer values.
 */
namespace RaltaVan.Animation
{
    [System.Serializable]public class AnimationSubLayerDictionary : SerializableDictionary<string, AnimationSubLayer> { }
}
