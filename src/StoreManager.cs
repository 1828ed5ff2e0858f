/*
 * Sells coin packs through Billing.AppStore and spends coins on shortening injuries.
 * InitiatePurchase credits the current user only when payment succeeds and the product is a known
 * pack. Rehab costs five coins per day left, at least one, and takes off the larger half of the
 * remaining days.
 */
using System;
using System.Collections.Generic;

public class StoreManager
{
    public static StoreManager Instance = new StoreManager();

    // The coin packs the app store sells, and the coins in each.
    private static readonly Dictionary<string, int> s_coinPacks = new Dictionary<string, int>
    {
        { "CoinPack1", 100 }, { "CoinPack2", 250 }, { "CoinPack3", 600 }, { "CoinPack4", 1500 }, { "CoinPack5", 4000 }
    };

    private const int RehabCoinsPerDay = 5;

    public void InitiatePurchase(string productId, Action<bool> callback)
    {
        Billing.AppStore.Purchase(productId, (id, paid) =>
        {
            int coins;
            if (paid && s_coinPacks.TryGetValue(productId, out coins))
            {
                DataManager.Instance.CurrentUser.AddCoins(coins);
            }
            if (callback != null)
            {
                // The callback gets the paid flag even when the product is not a known pack and no
                // coins were added.
                callback(paid);
            }
        });
    }

    public static int GetPlayerRehabPrice(Player player)
    {
        // Example: 7 days left costs 35 coins, and a player with 0 days left costs 1.
        return Math.Max(1, player.GetEstimatedDaysLeftUntilRecovery() * RehabCoinsPerDay);
    }

    // Rehab halves the days left until the player is back.
    public static bool PurchasePlayerRehab(Player player)
    {
        // Days are read before any coins are spent. Example: 7 days moves the return date 4 days
        // earlier, leaving 3.
        int days = player.GetEstimatedDaysLeftUntilRecovery();
        if (!DataManager.Instance.CurrentUser.SpendCoins(GetPlayerRehabPrice(player)))
        {
            // A short balance spends nothing and leaves the return date unchanged.
            return false;
        }
        player._injuryReturnDate = player._injuryReturnDate.AddDays(-(days - days / 2));
        return true;
    }
}
