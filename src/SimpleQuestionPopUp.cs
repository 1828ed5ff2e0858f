/*
 * A yes/no pop-up. ShowQuestion remembers the question, fills in the restart texts and brings the
 * panel in. OnYes and OnNo both dismiss it, and OnYes on a restart question also starts the
 * reload.
 */
using UnityEngine.UI;

public class SimpleQuestionPopUp : BasePanel
{
    public enum SimpleQuestions
    {
        RestartGame
    }

    public Text _titleText;
    public Text _messageText;

    SimpleQuestions _question;

    public void ShowQuestion(SimpleQuestions question)
    {
        _question = question;
        // RestartGame is the only question, so these texts are fixed.
        _titleText.text = "Restart Game";
        _messageText.text = "Are you sure? All progress will be lost.";
        BringIn();
    }

    public void OnYes()
    {
        Dismiss();
        if (_question == SimpleQuestions.RestartGame)
        {
            // Wipes the save and loads the packaged data again as a new game.
            DataManager.Restart(true);
            // Runs after DataManager.Restart so that the load starts from the reset state.
            DataManager.Instance.RestartLoadProcess();
        }
    }

    public void OnNo()
    {
        Dismiss();
    }
}
