/*
 * Serializable dictionary type mapping string keys to AnimationEyesLayer values.
 */
namespace RaltaVan.Animation
{
    [System.Serializable]public class AnimationEyesLayerDictionary : SerializableDictionary<string, AnimationEyesLayer> { }
}
