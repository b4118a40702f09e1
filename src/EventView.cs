/*
 * Turns event data into textured panels parented to this object. GeneratePrefub clones the panel
 * prefab, gives it its own copy of the material with the image as _BaseMap, scales it, and raises
 * larger panels. EventManager calls one public method per event type.
 */
using UnityEngine;
using RogueSystem;

public class EventView : MonoBehaviour
{
    [SerializeField] Texture2D marchantImage;
    [SerializeField] Vector3[] itemPos = new Vector3[6];
    [SerializeField] Texture2D[] iconImages = new Texture2D[2]; //0:技書 1:魔導書

    [SerializeField] GameObject panelPrefub;
    [SerializeField] Material material;
    
    void GeneratePrefub(Texture2D image, Vector3 pos, Quaternion rot, int size = 100)
    {
        var panel = Instantiate(panelPrefub, pos, rot, transform);
        // Each panel gets a new Material, so setting its texture leaves the shared asset and the
        // other panels unchanged.
        var mat = new Material(material);
        mat.SetTexture("_BaseMap", image);
        panel.GetComponent<MeshRenderer>().material = mat;
        panel.transform.localScale = Vector3.one * size;
        // The lift is in local units: size 100 → 0, 150 → 0.25, 200 → 0.5, 400 → 1.5.
        panel.transform.localPosition += new Vector3(0f, (float)(size - 100) / 200, 0f);
    }

    public void GenerateMonstaer(MonsterData monsterData)
    {
        GeneratePrefub(monsterData.image, Vector3.forward, Quaternion.Euler(15f, 0f, 0f), GetMonsterSize(monsterData.image));
    }
    
    public void GenerateItem(ItemData itemData)
    {
        GeneratePrefub(itemData.image, Vector3.zero, Quaternion.Euler(15f, 0f, 0f));
    }

    public void GenerateSkillBook()
    {
        GeneratePrefub(iconImages[0], Vector3.zero, Quaternion.Euler(15f, 0f, 0f));
    }

    public void GenerateMagicBook()
    {
        GeneratePrefub(iconImages[1], Vector3.zero, Quaternion.Euler(15f, 0f, 0f));
    }

    public void GenerateItems(ShopItemData[] shopItemDatas)
    {
        GeneratePrefub(marchantImage, 2f * Vector3.forward, Quaternion.Euler(15f, 0f, 0f));
        for(int i = 0; i < shopItemDatas.Length; i++)
        {
            Texture2D image;
            // Plain items look up their own image by first name. Skills and magic share the two
            // book icons.
            if(shopItemDatas[i].itemType == ItemType.item)
            {
                image = ItemList.getData(shopItemDatas[i].names[0]).image;
            }
            else if(shopItemDatas[i].itemType == ItemType.skill)
            {
                image = iconImages[0];
            }
            else
            {
                image = iconImages[1];
            }
            GeneratePrefub(image, itemPos[i], Quaternion.Euler(15f, 0f, 0f));
        }
    }

    /// <summary>
    /// Maps monster texture width to panel size: 320 → 100, 480 → 150, 640 → 200, and any other
    /// width → 400.
    /// </summary>
    int GetMonsterSize(Texture2D image)
    {
        switch(image.width)
        {
            case 320 :
                return 100;
            case 480 :
                return 150;
            case 640 :
                return 200;
            default :
                return 400;
        }
    }
}
