using UnityEngine;

namespace PriveLio
{
    /// <summary>
    /// The player's item counts, kept in PlayerPrefs under the item id. Every change is told to
    /// itemChangedCallback with the item and its new count.
    /// </summary>
    public static class Wallet
    {
        public static System.Action<InventoryItem, int> itemChangedCallback;

        public static int GetItemCount(string id)
        {
            return PlayerPrefs.GetInt(id, 0);
        }

        public static void Gain(string id, int count, System.Action callback = null)
        {
            SetItemCount(id, GetItemCount(id) + count);
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>Spends count of the item; false, changing nothing, when fewer are held.</summary>
        public static bool Use(string id, int count)
        {
            int held = GetItemCount(id);
            if (held < count)
            {
                return false;
            }
            SetItemCount(id, held - count);
            return true;
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        private static void SetItemCount(string id, int count)
        {
            PlayerPrefs.SetInt(id, count);
            if (itemChangedCallback != null)
            {
                itemChangedCallback(Context.UncleBill.GetInventoryItemByID(id), count);
            }
        }
    }
}
