/*
 * Serializable dictionary type mapping string keys to AnimationMouthLayer values.
 */
namespace RaltaVan.Animation
{
    [System.Serializable]public class AnimationMouthLayerDictionary : SerializableDictionary<string, AnimationMouthLayer> { }

}
