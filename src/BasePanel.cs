using System;
using UnityEngine;

public class BasePanel : MonoBehaviour
{
    public virtual void BringIn(bool calledByManager = true)
    {
        gameObject.SetActive(true);
        PlayTransition(TransitionPlacement.BringIn, () => { });
        // The history keeps the open panels in the order they came in; this one goes to the top.
        if (PanelManager.Instance != null)
        {
            PanelManager.Instance._history.Remove(this);
            PanelManager.Instance._history.Add(this);
        }
    }

    public void Dismiss()
    {
        if (PanelManager.Instance != null)
        {
            PanelManager.Instance._history.Remove(this);
        }
        PlayTransition(TransitionPlacement.Dismiss, () =>
        {
            gameObject.SetActive(false);
            DismissCompleteEvent();
        });
    }

    public virtual void DismissCompleteEvent() { }

    /// <summary>
    /// Dismisses this panel and brings back the one that came in before it.
    /// </summary>
    public void GoToLastPanel()
    {
        Dismiss();
        if (PanelManager.Instance != null && PanelManager.Instance._history.Count > 0)
        {
            PanelManager.Instance._history[PanelManager.Instance._history.Count - 1].BringIn(false);
        }
    }

    public virtual void Update() { }

    void PlayTransition(TransitionPlacement placement, Action onComplete)
    {
        TransitionManager transition = GetComponent<TransitionManager>();
        if (transition != null)
        {
            transition.PlayTransition(placement, onComplete);
        }
        else
        {
            onComplete();
        }
    }
}
