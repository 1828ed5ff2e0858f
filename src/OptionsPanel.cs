using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class OptionsPanel : BasePanel
{
    public Text saveButtonText;
    public Button editorButton;
    public CompetitionDisplay_Panel CompetitionEditor;

    public EditorMain editor;
    public GameObject RollbackButton;

    public override void BringIn(bool calledByManager = true)
    {
        base.BringIn(calledByManager);

        if (calledByManager)
        {
            if (editorButton != null)
            {
                editorButton.gameObject.SetActive(false);
            }
            // If rollback has been done, show the button, otherwise dont
            if (RollbackButton != null)
            {
                // A flag of 1 means a rollback was tried at some point, whatever its outcome.
                if (PlayerPrefs.GetInt("RollbackUsed", 0) == 1)
                {
                    RollbackButton.SetActive(true);
                }
                else
                    RollbackButton.SetActive(false);
            }
        }
        // Runs on every bring-in, not only manager calls, so the last save date is always current.
        saveButtonText.text = DataManager.Instance.CurrentUser.lastSaveDate;
    }

    public void OnRateGame()
    {
        RateOurApp();
    }
    public static void RateOurApp()
    {
        if(EasyMobile.MobileNativeRatingRequest.CanRequestRating())
        {
            EasyMobile.MobileNativeRatingRequest.RequestRating();
        }
    }
    public void OnSaveGame()
    {
        PanelManager.Instance.DoNotifiedSave();
        // Read back after saving so the label shows the date the save just wrote.
        saveButtonText.text = DataManager.Instance.CurrentUser.lastSaveDate;
    }
    /// <summary>
    /// Goes back to the previous panel first, so the restart question appears over it rather than
    /// over the options.
    /// </summary>
    public void RestartGame()
    {
        GoToLastPanel();
        PanelManager.Instance.ShowSimpleQuestionPopUp(SimpleQuestionPopUp.SimpleQuestions.RestartGame);
    }
    public void RollbackGame()
    {
        if (DataManager.Instance.Rollback() == true)
        {
            // Input stays locked after a successful rollback, leaving only an app restart.
            UIManager.Instance.LockInput();
            PanelManager.Instance.GetWarningPopUp().ShowWarning("Save Data Located!", "Previous Save file found, Please restart the app", 0);
        }
        else
        {
            PanelManager.Instance.GetWarningPopUp().ShowWarning("No Data Found", "Sorry we were unable to find any data from the previous save system", 0); 
        }
        PlayerPrefs.SetInt("RollbackUsed", 1); // Used as a way to determine if the button should be visible. Must be seperate from the above as the rollback will run before on new save file which would lead to the button never showing.
    }
    public void OnSendEmail()
    {
        // No body text is prefilled; the player writes it in their mail client.
        Application.OpenURL("mailto:info@studio.example?subject=Director 2018 Feedback&body=");

    }


    public void OnEditor()
    {
    }
}
