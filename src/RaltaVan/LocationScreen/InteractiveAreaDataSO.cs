/*
 * Asset that stores a list of interactive areas together with a separate count field for
 * serialization.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RaltaVan.Interface;

namespace RaltaVan.LocationScreen
{
    [Serializable]
    public class InteractiveAreaDataSO : ScriptableObject
    {
        public int interactiveZoneCount;
        public List<InteractiveArea> interactiveZoneListSO;
    }


}// End namespace
