/*
 * On Awake, sets the Canvas on this GameObject to render through the main camera on the serialized
 * sorting layer and order, which default to "Canvas" and 300.
 */
using UnityEngine;

namespace RaltaVan.Interface.Dialog
{
    public class DialogCanvasInit : MonoBehaviour
    {
        [SerializeField]
        private string _layerName = "Canvas";
        [SerializeField]
        private int _order = 300;

        private void Awake()
        {
            // Get Canvas
            var canvas = GetComponent<Canvas>();
            // Asign camera
            canvas.worldCamera = Camera.main;
            // Asign other needed data
            canvas.sortingLayerName = _layerName;
            canvas.sortingOrder = _order;
        }


    }
}
