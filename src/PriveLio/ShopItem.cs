namespace PriveLio
{
    /// <summary>
    /// Something sold: paid in money at the app store, or in an inventory item (coins) when
    /// currency names one. Buying it gains every reward.
    /// </summary>
    public class ShopItem
    {
        public class Reward
        {
            public string itemId;
            public int count;
        }

        public string id;
        public string currency;
        public decimal price;
        public Reward[] rewards;
    }
}
