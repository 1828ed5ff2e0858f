/*
 * Checks the finance breakdown panel, the not-enough-funds popup with its board requests and coin
 * packs, and physio rehab, each driven through the panel's own methods. StartWithClub starts a
 * game whose user manages the first club and creates the GameManager, so GetMyClub resolves. Panel
 * fills every public component field of a panel by reflection, as scene wiring would. The tests
 * then read the text those components end up holding.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The club's money, coin packs and physio rehab, from the panels.
public class MoneyTests
{
    // A started game whose user manages the first club, as the user creation leaves it.
    static Club StartWithClub()
    {
        Game.Reset();
        Game.Start();
        DataManager.Instance.CurrentUser = new User { club = DataManager.Instance.Clubs[0].ClubID };
        // The GameManager is created only after the user has a club, and its GetMyClub supplies
        // the club returned.
        GameManager.Create();
        return GameManager.Instance.GetMyClub();
    }

    // The panel with its component fields assigned, as the scene does.
    static T Panel<T>() where T : Component, new()
    {
        T panel = new GameObject().AddComponent<T>();
        // GetFields sees only public instance fields. Each component-typed field gets its own new
        // GameObject, and AddComponent is called through reflection because the field's type is
        // known only at run time.
        foreach (var f in typeof(T).GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
            f.SetValue(panel, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(new GameObject(), null));
        return panel;
    }

    [Fact]
    public void BreakdownShowsTheClubsFinances()
    {
        FinanceController fc = StartWithClub()._financeController;
        // Powers of two: a total that misses or repeats a row is off.
        var rows = typeof(FinanceController).GetFields().Where(f => f.Name.EndsWith("Income") || f.Name.EndsWith("Costs")).ToArray();
        for (int i = 0; i < rows.Length; i++) rows[i].SetValue(fc, 1L << i);
        fc.Balance = 5000000;
        // Sums the rows whose names share a prefix and a suffix, giving the four totals the panel
        // should show.
        Func<string, string, long> sum = (at, kind) => rows.Where(f => f.Name.StartsWith(at) && f.Name.EndsWith(kind)).Sum(f => (long)f.GetValue(fc));
        long li = sum("_lw", "Income"), lc = sum("_lw", "Costs"), ni = sum("_net", "Income"), nc = sum("_net", "Costs");
        var p = Panel<FinancialBreakdown_Panel>();
        p.BringIn(true);

        var shown = typeof(FinancialBreakdown_Panel).GetFields().Select(f => (f.GetValue(p) as Text)?.text).ToList();
        Assert.All(rows, f => Assert.Contains(Utils.GetFormattedCurrency((long)f.GetValue(fc)), shown));
        // Opening balance is the balance minus the net of the _lw rows. If those rows net 300, the
        // panel opens at 4,999,700 and closes at 5,000,000.
        Assert.Equal(new[] { li, lc, ni, nc, li - lc, ni - nc, 5000000, 5000000 - (li - lc) }.Select(Utils.GetFormattedCurrency),
            new[] { p._twTotalIncomeText, p._twTotalCostsText, p._annTotalIncomeText, p._annTotalCostsText, p._lwNetText, p._annNetText, p._closingBalanceText, p._openingBalanceText }.Select(t => t.text));
    }

    [Fact]
    public void NotEnoughFundsAsksTheBoardAndBuysCoins()
    {
        FinanceController fc = StartWithClub()._financeController;
        fc._transferBudget = 1000000;
        fc._wageBudget = 50000;
        User user = DataManager.Instance.CurrentUser;
        user.avatar = 77;
        user.OverrideCoinBalance(10);
        var pop = Panel<NotEnoughFundsPopUp>();

        pop.BringIn();
        // The popup's avatar is seeded from the user's avatar number.
        Assert.True(pop.boardRequestButton.interactable && pop.avatar._seed == 77);
        pop.OnRequestFundsFromBoard();
        Assert.False(pop.gameObject.activeSelf);
        // A board request raises both budgets by a tenth: 1,000,000 to 1,100,000 and 50,000 to
        // 55,000.
        Assert.Equal((1100000L, 55000L), (fc._transferBudget, fc._wageBudget));

        // The second request is the last this season.
        pop.OnRequestFundsFromBoard();
        pop.BringIn();
        Assert.False(pop.boardRequestButton.interactable);
        pop.OnRequestFundsFromBoard();
        // The second request compounds on the raised budget to 1,210,000. After that the button is
        // disabled and a third call changes nothing.
        Assert.Equal(1210000, fc._transferBudget);

        // The app store answers unpaid: no coins.
        foreach (Action press in new Action[] { pop.OnLocalInvestment, pop.OnGlobalInvestment, pop.OnCancel })
        {
            pop.BringIn();
            press();
            Assert.False(pop.gameObject.activeSelf);
        }
        Assert.Equal(10, user.GetCoinBalance());
        // Paid, CoinPack5 adds its coins.
        Billing.AppStore.AnswerPaidForTests(true);
        try { pop.OnGlobalInvestment(); }
        finally { Billing.AppStore.AnswerPaidForTests(false); }
        // The global pack took the balance from 10 to 4010. The finally resets the answer so later
        // calls are unpaid again.
        Assert.Equal(4010, user.GetCoinBalance());
    }

    [Fact]
    public void PhysioRehabSpendsCoinsAndHalvesTheDays()
    {
        Player player = StartWithClub()._players[0];
        player._injuryIndex = 0;
        player._injuryReturnDate = DateManager.GetDate().AddDays(5);
        User user = DataManager.Instance.CurrentUser;
        user.OverrideCoinBalance(30);
        var pm = new GameObject().AddComponent<PanelManager>();
        pm._tickerTapeText = new GameObject().AddComponent<Text>();
        pm._buyCoinsPanel = new GameObject().AddComponent<BasePanel>();
        // Purchase writes to the ticker text and opens the buy-coins panel on a shortfall. The
        // panel starts hidden so the last assertion can see it open.
        pm._buyCoinsPanel.gameObject.SetActive(false);
        var pop = Panel<PhysioPopUp>();

        pop.ShowInjuredPlayer(player);
        Assert.Equal(new[] { player.PlayerName, InjuryData.GetInjuryName(0), player.GetEstimatedDaysLeftUntilRecoveryString(), "5 Days", "25" },
            new[] { pop.playerName, pop.injury, pop.returnDate, pop.returnToTrainingIn, pop.costText }.Select(t => t.text));
        pop.PurchasePressed();
        // 25 of the 30 coins are spent, and the 5 days are halved to 2 in whole days.
        Assert.Equal((5, 2), (user.GetCoinBalance(), player.GetEstimatedDaysLeftUntilRecovery()));
        Assert.Contains(player.PlayerName, pm._tickerTapeText.text);
        Assert.False(pop.gameObject.activeSelf);

        // 10 asked, 5 held: nothing changes, the panel stays and the coin store opens.
        pop.ShowInjuredPlayer(player);
        pop.PurchasePressed();
        Assert.Equal((5, 2), (user.GetCoinBalance(), player.GetEstimatedDaysLeftUntilRecovery()));
        Assert.True(pop.gameObject.activeSelf && pm._buyCoinsPanel.gameObject.activeSelf);
    }
}
