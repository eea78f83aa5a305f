/*
 * Holds a Vector3 as three plain floats; V3 rebuilds a new Vector3 on every read, and assigning V3
 * copies the components in through Fill, as the constructor does.
 */
using System;
using UnityEngine;

namespace RaltaVan
{
    [System.Serializable]
    public struct Vector3Serializer
    {
        public float x;
        public float y;
        public float z;
        public Vector3Serializer(Vector3 vect)
        {
            this.x = vect.x;
            this.y = vect.y;
            this.z = vect.z;
        }
        private void Fill(Vector3 v3)
        {
            this.x = v3.x;
            this.y = v3.y;
            this.z = v3.z;
        }
        /// <summary>
        /// Since this is a struct, assigning V3 changes only the instance it is called on, such as
        /// the _position field in GFXObject.
        /// </summary>
        public Vector3 V3
        {
            get
            {
                return new Vector3(this.x, this.y, this.z);
            }
            set
            {
                this.Fill(value);
            }
        }
    }
}
