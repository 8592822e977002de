/*
 * Finds shop and inventory items by id in a catalogue. The catalogue is parsed from a JSON text
 * asset the first time either lookup needs it, and later calls reuse it.
 */
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace PriveLio.Context
{
    /// <summary>
    /// The catalogue of inventory and shop items, read once from Resources/Catalogue.json.
    /// </summary>
    public static class UncleBill
    {
        private class Catalogue
        {
            public InventoryItem[] inventoryItems;
            public ShopItem[] shopItems;
        }

        private static Catalogue catalogue;

        private static Catalogue Data
        {
            get
            {
                if (catalogue == null)
                {
                    string json = Resources.Load<TextAsset>("Catalogue").text;
                    // IncludeFields is needed because Catalogue and the item classes keep their
                    // data in public fields, which System.Text.Json otherwise skips.
                    catalogue = JsonSerializer.Deserialize<Catalogue>(json, new JsonSerializerOptions { IncludeFields = true });
                }
                return catalogue;
            }
        }

        public static ShopItem GetShopItemByID(string id)
        {
            // An unknown id gives null.
            return Data.shopItems.FirstOrDefault(item => item.id == id);
        }

        public static InventoryItem GetInventoryItemByID(string id)
        {
            return Data.inventoryItems.FirstOrDefault(item => item.id == id);
        }
    }
}
