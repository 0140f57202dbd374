/*
 * Implements a tabbed menu in which each CustomMenuItem pairs a tab, whose Image color marks
 * selection, with a content object that is shown or hidden. CustomMenu keeps these items in an
 * ordered list. OpenMenu activates the item at one index and deactivates every other item. AddItem
 * instantiates the shared menuPrefab under one item's content object, chosen either by list index
 * or by matching name, and returns null when no item matches.
 */
using RenviRia.IXVALIN.Helpers;
using RenviRia.IXVALIN.Animation;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RenviRia.IXVALIN.GUI.Menus
{
    [System.Serializable]
    public class CustomMenuItem
    {
        [SerializeField] private string menuName;
        [SerializeField] private GameObject tabGameObject;
        [SerializeField] private GameObject menuGameObject;

        public string MenuName()
        {
            return menuName;
        }

        /// <summary>
        /// Tints the tab and toggles the content together so the two stay in step; tabGameObject
        /// needs an Image component, otherwise GetComponent returns null and the color assignment
        /// throws.
        /// </summary>
        public void OpenMenu(bool isOpen, Color tabSelected, Color tabUnSelected)
        {
            tabGameObject.GetComponent<Image>().color = isOpen ? tabSelected : tabUnSelected;
            menuGameObject.SetActive(isOpen);
        }

        /// <summary>
        /// The new instance is parented under this item's content object, so it appears inside this
        /// menu and is hidden whenever the menu is closed.
        /// </summary>
        public GameObject AddItem(GameObject prefab)
        {
            GameObject newGameObject = CustomInstantiate.Instantiate(prefab, menuGameObject.transform, Vector3.zero, Quaternion.identity);
            return newGameObject;
        }
    }

    public class CustomMenu : MonoBehaviour
    {
        [Header("Menu Prefab")]
        [SerializeField] private GameObject menuPrefab;

        [Header("Menu Index")]
        [SerializeField] private List<CustomMenuItem> customMenuItems = new List<CustomMenuItem>();

        [Header("Selected Tab Colors")]
        [SerializeField] private Color tabSelected = Color.white;
        [SerializeField] private Color tabUnSelected = Color.gray;

        /// <summary>
        /// An index outside the list closes every item; for example, with three items, OpenMenu(3)
        /// deactivates all three contents and grays all three tabs.
        /// </summary>
        public void OpenMenu(int menuIndex)
        {
            for (int i = 0; i < customMenuItems.Count; i++)
            {
                customMenuItems[i].OpenMenu(i == menuIndex, tabSelected, tabUnSelected);
            }
        }

        public GameObject AddItem(int menuIndex)
        {
            // An out-of-range index returns null instead of throwing, so callers must null-check
            // the result.
            if (menuIndex < 0 || menuIndex >= customMenuItems.Count)
            {
                return null;
            }
            return customMenuItems[menuIndex].AddItem(menuPrefab);
        }

        public GameObject AddItem(string menuName)
        {
            // Stops at the first item whose name matches by case-sensitive ordinal equality, so an
            // item that repeats an earlier name never receives entries.
            foreach (CustomMenuItem customMenuItem in customMenuItems)
            {
                if (customMenuItem.MenuName().Equals(menuName))
                {
                    return customMenuItem.AddItem(menuPrefab);
                }
            }

            return null;
        }
    }
}
