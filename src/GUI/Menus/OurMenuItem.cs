/*
 * A menu button that shows a placeable's library sprite and, when clicked, passes that placeable
 * to the map creator singleton as the object to place.
 */
using RenviRia.IXVALIN.MapCreator;

using UnityEngine;
using UnityEngine.UI;

namespace RenviRia.IXVALIN.GUI.Menus
{
    [RequireComponent(typeof(Button))]
    public class OurMenuItem : MonoBehaviour
    {
        [Header("GUI Image")]
        [SerializeField] private Image image;

        private MapPlaceable _mapPlaceable;

        private void Awake()
        {
            Button button = GetComponent<Button>();

            button.onClick.AddListener(ClickedItem);
        }

        public void ParseData(MapPlaceable mapPlaceable)
        {
            image.sprite = mapPlaceable.librarySprite;
            _mapPlaceable = mapPlaceable;
        }

        /// <summary>
        /// If ParseData has not run yet, _mapPlaceable is still null, and null is what gets passed
        /// on.
        /// </summary>
        public void ClickedItem()
        {
            MapCreatorManager.INSTANCE.PlaceableObjectCallFromGUI(_mapPlaceable);
        }
    }
}
