/*
 * Keeps a club's balance, its weekly and season-to-date income and cost lines, its budgets and its
 * count of board requests. The Get methods add up matching fields to give totals and net figures.
 * Serialize and Deserialize visit every public instance field by reflection in declaration order,
 * writing int fields as four bytes and all others as longs. Adding, removing or reordering a
 * public field therefore changes the binary layout, and records saved earlier can no longer be
 * read correctly.
 */
using System.IO;
using System.Linq;
using System.Reflection;

public class FinanceController
{
    public long Balance;

    /// <summary>
    /// Income lines summed by the GetLastWeek methods.
    /// </summary>
    public long _lwGateIncome;
    public long _lwMerchIncome;
    public long _lwSponsorshipIncome;
    public long _lwTVIncome;
    public long _lwCommercialIncome;
    public long _lwCompetitionIncome;
    public long _lwTransferFeesIncome;
    public long _lwOtherIncome;

    /// <summary>
    /// Income lines summed by the GetAnnual methods.
    /// </summary>
    public long _netGateIncome;
    public long _netMerchIncome;
    public long _netSponsorshipIncome;
    public long _netTVIncome;
    public long _netCommercialIncome;
    public long _netCompetitionIncome;
    public long _netTransferFeesIncome;
    public long _netOtherIncome;

    /// <summary>
    /// Cost lines summed by GetLastWeekOutgoings.
    /// </summary>
    public long _lwDevCosts;
    public long _lwTransferCosts;
    public long _lwAgentCosts;
    public long _lwWageCosts;
    public long _lwOtherWageCosts;
    public long _lwOperatingCosts;
    public long _lwStadCosts;
    public long _lwCommercialCosts;
    public long _lwTrainingCosts;
    public long _lwAcademyCosts;

    /// <summary>
    /// Cost lines summed by GetAnnualOutgoings.
    /// </summary>
    public long _netDevCosts;
    public long _netTransferCosts;
    public long _netAgentCosts;
    public long _netWageCosts;
    public long _netOtherWageCosts;
    public long _netOperatingCosts;
    public long _netStadCosts;
    public long _netCommercialCosts;
    public long _netTrainingCosts;
    public long _netAcademyCosts;

    public long _transferBudget;
    public long _wageBudget;
    // Budget requests made to the board this season.
    public int _budgetRequests;

    /// <summary>
    /// CanIncreaseBudgets allows a request only while fewer than this many have been made.
    /// </summary>
    private const int MaxBudgetRequests = 2;
    private const int BudgetIncreasePercent = 10;

    // Every public field in declaration order: the binary record's layout.
    private static readonly FieldInfo[] s_fields = typeof(FinanceController).GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray();

    public long GetLastWeekIncome()
    {
        return _lwGateIncome + _lwMerchIncome + _lwSponsorshipIncome + _lwTVIncome + _lwCommercialIncome + _lwCompetitionIncome + _lwTransferFeesIncome + _lwOtherIncome;
    }

    public long GetLastWeekOutgoings()
    {
        return _lwDevCosts + _lwTransferCosts + _lwAgentCosts + _lwWageCosts + _lwOtherWageCosts + _lwOperatingCosts + _lwStadCosts + _lwCommercialCosts + _lwTrainingCosts + _lwAcademyCosts;
    }

    public long GetLastWeekNet() { return GetLastWeekIncome() - GetLastWeekOutgoings(); }

    public long GetAnnualIncome()
    {
        return _netGateIncome + _netMerchIncome + _netSponsorshipIncome + _netTVIncome + _netCommercialIncome + _netCompetitionIncome + _netTransferFeesIncome + _netOtherIncome;
    }

    public long GetAnnualOutgoings()
    {
        return _netDevCosts + _netTransferCosts + _netAgentCosts + _netWageCosts + _netOtherWageCosts + _netOperatingCosts + _netStadCosts + _netCommercialCosts + _netTrainingCosts + _netAcademyCosts;
    }

    public long GetAnnualNet() { return GetAnnualIncome() - GetAnnualOutgoings(); }

    /// <summary>
    /// RequestAllBudgetsIncrease does not check this limit itself, so callers must check it first.
    /// </summary>
    public bool CanIncreaseBudgets() { return _budgetRequests < MaxBudgetRequests; }

    public void RequestAllBudgetsIncrease()
    {
        // Integer division rounds the increase down. A budget of 1,005 rises by 100 to 1,105, and
        // a budget below 10 does not grow.
        _transferBudget += _transferBudget * BudgetIncreasePercent / 100;
        _wageBudget += _wageBudget * BudgetIncreasePercent / 100;
        _budgetRequests++;
    }

    public byte[] Serialize()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        foreach (FieldInfo field in s_fields)
        {
            // Every public field must be int or long, because any other type fails the cast to
            // long.
            if (field.FieldType == typeof(int)) writer.Write((int)field.GetValue(this));
            else writer.Write((long)field.GetValue(this));
        }
        return stream.ToArray();
    }

    public int Deserialize(byte[] data, int offset)
    {
        // This stream covers the whole array, so Position is already absolute and is returned
        // as-is.
        MemoryStream stream = new MemoryStream(data);
        stream.Position = offset;
        BinaryReader reader = new BinaryReader(stream);
        foreach (FieldInfo field in s_fields)
        {
            // Example: 39 long fields and one int make a record of 39 × 8 + 4 = 316 bytes.
            field.SetValue(this, field.FieldType == typeof(int) ? (object)reader.ReadInt32() : reader.ReadInt64());
        }
        return (int)stream.Position;
    }
}
