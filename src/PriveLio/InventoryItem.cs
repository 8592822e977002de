namespace PriveLio
{
    /// <summary>
    /// Something the player holds a count of in the Wallet (coins, play items, ad removal).
    /// </summary>
    public class InventoryItem
    {
        public string id;
        public string name;
    }
}
