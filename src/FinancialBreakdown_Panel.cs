/*
 * Fills a financial statement for the player's club each time the panel manager brings it in. It
 * shows an opening balance, then income and cost rows for last week and for the year, each with a
 * total, then both nets and a closing balance. Every figure is read once from the club's finance
 * controller and formatted with Utils.GetFormattedCurrency. The opening balance is not stored
 * anywhere; it is worked back from the current balance and last week's net, so the opening, net
 * and closing rows agree.
 */
using UnityEngine.UI;

public class FinancialBreakdown_Panel: BasePanel
{
    /// <summary>
    /// The badge is optional and only set when assigned. The Text fields are written without null
    /// checks, so each must be assigned in the scene before the manager brings the panel in.
    /// </summary>
    public ClubBadge _badge;
    public Text _openingBalanceText;

    /// <summary>
    /// This block shows last week's figure per income category. Each row reads the controller's
    /// matching _lw field.
    /// </summary>
    public Text _twGateIncomeText;
    public Text _twMerchIncomeText;
    public Text _twSponsorshipIncomeText;
    public Text _twTVIncomeText;
    public Text _twCommercialIncomeText;
    public Text _twCompetitionIncomeText;
    public Text _twTransferIncomeText;
    public Text _twOtherIncomeText;
    public Text _twTotalIncomeText;

    /// <summary>
    /// This block shows the annual income per category. Each row reads the controller's _net field
    /// for that category, not an _ann field.
    /// </summary>
    public Text _annGateIncomeText;
    public Text _annMerchIncomeText;
    public Text _annSponsorshipIncomeText;
    public Text _annTVIncomeText;
    public Text _annCommercialIncomeText;
    public Text _annCompetitionIncomeText;
    public Text _annTransferIncomeText;
    public Text _annOtherIncomeText;
    public Text _annTotalIncomeText;

    /// <summary>
    /// This block shows last week's costs per category, read from the controller's _lw cost fields.
    /// </summary>
    public Text _twDevelopmentCostsText;
    public Text _twTransferFeeCostsText;
    public Text _twAgentCostsText;
    public Text _twPlayerWageCostsText;
    public Text _twOtherWageCostsText;
    public Text _twOperatingCostsText;
    public Text _twStadiumCostsText;
    public Text _twCommercialCostsText;
    public Text _twTrainingGroundCostsText;
    public Text _twAcademyCostsText;
    public Text _twTotalCostsText;

    /// <summary>
    /// This block shows annual costs per category, read from the controller's _net cost fields.
    /// </summary>
    public Text _annDevelopmentCostsText;
    public Text _annTransferFeeCostsText;
    public Text _annAgentCostsText;
    public Text _annPlayerWageCostsText;
    public Text _annOtherWageCostsText;
    public Text _annOperatingCostsText;
    public Text _annStadiumCostsText;
    public Text _annCommercialCostsText;
    public Text _annTrainingGroundCostsText;
    public Text _annAcademyCostsText;
    public Text _annTotalCostsText;

    /// <summary>
    /// _lwNetText shows the same GetLastWeekNet value that is subtracted to derive the opening
    /// balance.
    /// </summary>
    public Text _lwNetText;
    public Text _annNetText;

    public Text _closingBalanceText;

    /// <summary>
    /// The base panel logic runs first. The statement is refreshed only when calledByManager is
    /// true; on any other call, the texts keep whatever values they showed last.
    /// </summary>
    public override void BringIn(bool calledByManager)
    {
        base.BringIn(calledByManager);

        if (calledByManager)
        {
            // The club is looked up once, so every row below reads the same finance controller in
            // a single pass.
            Club myClub = GameManager.Instance.GetMyClub();

            if (_badge != null)
            {
                _badge.SetBadge(myClub);
            }

            // Opening balance = current Balance minus last week's net. For example, Balance
            // 500,000 with a week's net of -20,000 gives an opening of 520,000, and the closing
            // row shows 500,000.
            _openingBalanceText.text = Utils.GetFormattedCurrency(myClub._financeController.Balance - myClub._financeController.GetLastWeekNet());

            _twGateIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._lwGateIncome);
            _twMerchIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._lwMerchIncome);
            _twSponsorshipIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._lwSponsorshipIncome);
            _twTVIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._lwTVIncome);
            _twCommercialIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._lwCommercialIncome);
            _twCompetitionIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._lwCompetitionIncome);
            _twTransferIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._lwTransferFeesIncome);
            _twOtherIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._lwOtherIncome);
            // The total row comes from the controller's GetLastWeekIncome, not from adding the
            // displayed rows. Any new income category must be added both here and in that method
            // to stay consistent.
            _twTotalIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController.GetLastWeekIncome());

            _annGateIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._netGateIncome);
            _annMerchIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._netMerchIncome);
            _annSponsorshipIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._netSponsorshipIncome);
            _annTVIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._netTVIncome);
            _annCommercialIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._netCommercialIncome);
            _annCompetitionIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._netCompetitionIncome);
            _annTransferIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._netTransferFeesIncome);
            _annOtherIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController._netOtherIncome);
            // The annual total likewise comes from GetAnnualIncome rather than from the rows
            // above.
            _annTotalIncomeText.text = Utils.GetFormattedCurrency(myClub._financeController.GetAnnualIncome());

            _twDevelopmentCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwDevCosts);
            _twTransferFeeCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwTransferCosts);
            _twAgentCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwAgentCosts);
            _twPlayerWageCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwWageCosts);
            _twOtherWageCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwOtherWageCosts);
            _twOperatingCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwOperatingCosts);
            _twStadiumCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwStadCosts);
            _twCommercialCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwCommercialCosts);
            _twTrainingGroundCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwTrainingCosts);
            _twAcademyCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._lwAcademyCosts);
            // The last-week cost total comes from GetLastWeekOutgoings, independent of the ten
            // rows above it.
            _twTotalCostsText.text = Utils.GetFormattedCurrency(myClub._financeController.GetLastWeekOutgoings());

            _annDevelopmentCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netDevCosts);
            _annTransferFeeCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netTransferCosts);
            _annAgentCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netAgentCosts);
            _annPlayerWageCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netWageCosts);
            _annOtherWageCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netOtherWageCosts);
            _annOperatingCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netOperatingCosts);
            _annStadiumCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netStadCosts);
            _annCommercialCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netCommercialCosts);
            _annTrainingGroundCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netTrainingCosts);
            _annAcademyCostsText.text = Utils.GetFormattedCurrency(myClub._financeController._netAcademyCosts);
            // The annual cost total comes from GetAnnualOutgoings.
            _annTotalCostsText.text = Utils.GetFormattedCurrency(myClub._financeController.GetAnnualOutgoings());

            _lwNetText.text = Utils.GetFormattedCurrency(myClub._financeController.GetLastWeekNet());
            // The annual net is shown on its own and plays no part in the opening or closing
            // balance rows.
            _annNetText.text = Utils.GetFormattedCurrency(myClub._financeController.GetAnnualNet());

            // The closing balance is the live Balance, so the opening row plus the last-week net
            // equals this figure.
            _closingBalanceText.text = Utils.GetFormattedCurrency(myClub._financeController.Balance);
        }
    }
}
