/*
 * Hides both button labels each time the board is enabled, and shows the shop image in every scene
 * except Store.
 */
using UnityEngine;

public class ItemBoardBtnText : MonoSingleton<ItemBoardBtnText> {

    public tk2dTextMesh m_item;
    public tk2dTextMesh m_package;

    public GameObject ShopImage;

    public GameObject ItemBtn;
    public GameObject PackageBtn;

    public void OnEnable()
    {
        m_item.renderer.enabled = false;
        m_package.renderer.enabled = false;


        if (Application.loadedLevelName == "Store")
        {
            ShopImage.SetActive(false);

        }
        else ShopImage.SetActive(true);
    }

}
