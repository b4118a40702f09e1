/*
 * Builds a static catalogue of shop entries once, from the item, attack, magic and sub-magic
 * lists, and serves them by kind or at random. The static constructor fills shopItemList before
 * first use. GetShopItem filters the catalogue by ItemType, and GetRandomData picks one entry from
 * that filtered list. ShopItemData holds each entry's names, price, descriptions and kind.
 */
using BattleSkill;
using System.Collections.Generic;
using UnityEngine;

namespace RogueSystem
{
    /// <summary>
    /// 取得できる要素は1つの文字列配列で保管される
    /// Crescentのような技が持ってるアイコンの属性数　＋　1の文字列数が入っている
    /// 1個目の要素は、アタック、マジック、サブマジック、の要素をアイテムクラスで受け取る
    /// 2個目は、技、魔法のように分ける
    /// 3個目以降は、アイコンの種類、魔法の属性、その他何か
    /// 4個目は最後にShopItemの説明が入る
    /// shopItemList は ShopItemData で実体化
    /// </summary>
    public class ShopItemList
    {
        /// <summary>ショップで買い物ができるアイテムのリスト</summary>
        public static List<ShopItemData> shopItemList = new List<ShopItemData>();

        static ShopItemList()
        {
            foreach (var data in ItemList.GetItem())
            {
                // An item's price is its unit price times its limit, e.g. price 30 with limit 3
                // lists at 90.
                ShopItemData item = new ShopItemData(new string[] { data.name }, data.price * data.limit,
                    new string[] { data.help }, ItemType.item);
                shopItemList.Add(item);
            }

            foreach (var data in AttackList.GetAttack())
            {
                ShopItemData attack = new ShopItemData(new string[] { data.name }, data.price,
                    new string[] { data.help }, ItemType.skill);
                shopItemList.Add(attack);
            }

            // Each magic is paired with every sub-magic, so 3 magics and 4 sub-magics give 12
            // entries; the price is the magic's alone.
            foreach (var dataM in MagicList.GetMagic())
            {
                foreach (var dataS in SubMagicList.GetSubMagic())
                {
                    // Both arrays hold the magic first and the sub-magic second.
                    ShopItemData magic = new ShopItemData(new string[] { dataM.name, dataS.name }, dataM.price,
                        new string[] { dataM.help, dataS.help }, ItemType.magic);
                    shopItemList.Add(magic);
                }
            }
        }


        /// <summary>
        /// Listから、引数でもらった要素だけを取る
        /// </summary>
        /// <param name="itemType">アイテムの種類</param>
        /// <returns></returns>
        public static List<ShopItemData> GetShopItem(ItemType itemType)
        {
            // Returns a fresh list in catalogue order, empty when no entry has that kind; the
            // shared list is left unchanged.
            List<ShopItemData> list = new List<ShopItemData>();
            foreach (var item in shopItemList)
            {
                if (item.itemType == itemType)
                    list.Add(item);
            }
            return list;
        }


        /// <summary>
        /// 引数でもらった要素の中からランダムでListで買えるアイテムを取る
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
        public static ShopItemData GetRandomData(ItemType itemType)
        {
            // If the filtered list is empty, the indexing below throws, so the kind must have at
            // least one entry.
            List<ShopItemData> list = GetShopItem(itemType);//まず一つの項目を取り出す
            // Random.Range with ints excludes the maximum, so index is 0 to Count-1.
            int index = Random.Range(0, list.Count);//リストの要素数からランダム数値作る

            return list[index];
        }
    }


    /// <summary>ショップで買えるアイテムのリストに保存する値</summary>
    public class ShopItemData
    {
        /// <summary>アイテムの名前</summary>
        public string[] names;
        /// <summary>金額</summary>
        public int price;
        /// <summary>アイテムの説明</summary>
        public string[] descriptions;
        /// <summary>item、skill、magic</summary>
        public ItemType itemType;

        public ShopItemData(string[] names, int price, string[] descriptions, ItemType itemType)
        {
            // Keeps the given arrays by reference, not as copies.
            this.names = names;
            this.price = price;
            this.descriptions = descriptions;
            this.itemType = itemType;
        }
    }

    /// <summary>ショップのアイテム種類を示す</summary>
    public enum ItemType
    {
        [InspectorName("アイテム")]
        item,
        [InspectorName("技")]
        skill,
        [InspectorName("魔法")]
        magic,
    }
}
