/*
 * Fills the sibling CustomMenu at startup by opening the first tab and then adding one button per
 * library placeable, each under the tab named after the placeable's type.
 */
using RenviRia.IXVALIN.PlaceableObject;

using UnityEngine;

namespace RenviRia.IXVALIN.GUI.Menus
{
    [RequireComponent(typeof(CustomMenu))]
    public class PlaceableLibrary : MonoBehaviour
    {
        private CustomMenu _customMenu;

        private void Awake()
        {
            _customMenu = GetComponent<CustomMenu>();
        }

        private void Start()
        {
            _customMenu.OpenMenu(0);

            foreach (MapPlaceable mapPlaceable in PlaceableObjectLibrary.ReturnPlaceableLibrary())
            {
                GameObject createdGameObject = _customMenu.AddItem(mapPlaceable.placeableObjectType.ToString());
                // Placeables whose type name matches no tab are skipped; the prefab must carry
                // OurMenuItem so the button can receive its data.
                if (createdGameObject == null) continue;
                createdGameObject.GetComponent<OurMenuItem>().ParseData(mapPlaceable);
            }
        }
    }
}
