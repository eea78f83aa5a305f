/*
 * Holds a Quaternion's four components as plain floats; reading Q builds a new Quaternion from
 * them and assigning Q copies the components back through Fill.
 */
using System;
using UnityEngine;

namespace RaltaVan.GameState.Objects
{
    [System.Serializable]
    public struct QuaternionSerializer
    {
        public float x;
        public float y;
        public float z;
        public float w;
        public void Fill(Quaternion q)
        {
            this.x = q.x;
            this.y = q.y;
            this.z = q.z;
            this.w = q.w;
        }
        public Quaternion Q
        {
            get
            {
                return new Quaternion(this.x, this.y, this.z, this.w);
            }
            set
            {
                this.Fill(value);
            }
        }
    }
}
