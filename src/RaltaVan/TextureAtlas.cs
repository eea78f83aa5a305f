using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RaltaVan
{
    /// <summary>
    /// Texture atlas.
    /// </summary>
    public class TextureAtlas
    {
        private Dictionary<string, StarlingImageSO> _atlas;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name='_images'>
        /// _images.
        /// </param>
        public TextureAtlas(List<StarlingImageSO> _images)
        {
            // Keys are asset names; ToDictionary throws if two images share a name.
            _atlas = _images.ToDictionary(s => s.name);
        }

        /// <summary>
        /// Dispose this atlas
        /// </summary>
        public void Dispose()
        {
            // After unloading, GetTexture returns null for every name.
            foreach (Object o in _atlas.Values)
            {
                Resources.UnloadAsset(o);
            }
            _atlas = null;
        }

        /// <summary>
        /// Get a Texture from the atlas by parsed name.
        /// </summary>
        /// <param name='name'>
        /// Name.
        /// </param>
        public StarlingImageSO GetTexture(string name)
        {
           // A missing name, or a disposed atlas, is caught and yields null.
           try
            {
                StarlingImageSO img = _atlas[name];
                return img;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Get the textures whose name equals the given key.
        /// </summary>
        /// <param name='prefix'>
        /// Name of the texture.
        /// </param>
        /// <returns></returns>
        public List<StarlingImageSO> GetTextures(string prefix = "")
        {
            var list = new List<StarlingImageSO>();

            // Matches the whole name, not a prefix, so the list holds zero or one image.
            if (_atlas.ContainsKey(prefix))
            {
                list.Add(_atlas[prefix]);
            }

            return list;
        }

        /// <summary>
        /// Property to get the a list of all Textures in the atlas.
        /// </summary>
        /// <value>
        /// The texture.
        /// </value>
        public List<StarlingImageSO> Texture
        {
            get
            {
                // Each read builds a new list; editing it leaves the atlas unchanged.
                return _atlas.Values.ToList();
            }
        }
    }
}
