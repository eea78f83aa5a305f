/*
 * One animation track: the property to drive and a list of per-frame float values at a fixed fps.
 * AddFrame appends a value and grows Length by one frame time. PuppetClip reads DataSetLength and
 * Length in AddPuppetData, then samples values with GetFloatValAt during playback.
 */
namespace RaltaVan.Animation
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;
    using System.Linq;

    [System.Serializable]
    public class PuppetData
    {
        private static Dictionary<string, int> le;

        /// <summary>
        /// Unity serializes enum fields by their integer value, so reordering members changes how
        /// saved data is read.
        /// </summary>
        public enum Property
        {
            LocalX,
            LocalY,
            Width,
            Height,
            Alpha,
            PivotX,
            PivotY,
            Rotation,
            Scale,
            ScaleX,
            ScaleY
        }

        public Property PropertyName;
        public float Length;
        public int DataSetLength;

        [SerializeField]
        private List<float> dataSet;
        [SerializeField]
        private int fps;

        public PuppetData(Property gPropName, int gFPS)
        {
            PropertyName = gPropName;
            dataSet = new List<float>();
            fps = gFPS;
        }
        
        public PuppetData(string gPropName, int gFPS)
        {
            // Any string not listed leaves PropertyName at its default, LocalX.
            switch (gPropName)
            {
                case "pivotX":
                    PropertyName = Property.PivotX;
                    break;
                case "pivotY":
                    PropertyName = Property.PivotY;
                    break;
                case "rotation":
                    PropertyName = Property.Rotation;
                    break;
                case "alpha":
                    PropertyName = Property.Alpha;
                    break;
                case "x":
                    PropertyName = Property.LocalX;
                    break;
                case "y":
                    PropertyName = Property.LocalY;
                    break;
                case "scaleX":
                    PropertyName = Property.ScaleX;
                    break;
                case "scaleY":
                    PropertyName = Property.ScaleY;
                    break;
            }
            dataSet = new List<float>();
            fps = gFPS;
        }

        public bool AddFrame(float gData)
        {
            dataSet.Add(gData);
            // Example: 24 frames at 12 fps give Length 24 × 1/12 = 2 s. An fps of 0 makes Length
            // infinite rather than throwing. The method always returns true.
            Length += 1f / fps;
            DataSetLength++;
            return true;
        }
        
        public float GetFloatValAt(int gIndex)
        {
            // Out-of-range indices log an error and return -1e8f instead of throwing, so callers
            // receive that value as data.
            if (gIndex < 0 || gIndex >= dataSet.Count)
            {
                Debug.LogError("AFPuppetData: ERROR! index is out of bounds!! " + dataSet.Count);
                return -1e8f;
            }
            return dataSet[gIndex];
        }
    }
}
