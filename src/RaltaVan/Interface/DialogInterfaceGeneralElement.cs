using UnityEngine;
using UnityEngine.UI;

namespace RaltaVan.Interface
{
  /// <summary>
  /// Shared base type for dialogue interface elements; it adds nothing to SeldevexSprite.
  /// </summary>
  public class DialogInterfaceGeneralElement : SeldevexSprite
  {
  }
}
