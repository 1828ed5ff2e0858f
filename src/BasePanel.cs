using System;
using System.Collections.Generic;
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

    /// <summary>
    /// Dismisses this panel; when it was the top one, the panel that came in before it is brought
    /// back, so that what it shows on every bring-in is current.
    /// </summary>
    public void Dismiss()
    {
        BasePanel last = null;
        if (PanelManager.Instance != null)
        {
            List<BasePanel> history = PanelManager.Instance._history;
            if (history.Count > 1 && history[history.Count - 1] == this)
            {
                last = history[history.Count - 2];
            }
            history.Remove(this);
        }
        PlayTransition(TransitionPlacement.Dismiss, () =>
        {
            gameObject.SetActive(false);
            DismissCompleteEvent();
        });
        if (last != null)
        {
            last.BringIn(false);
        }
    }

    public virtual void DismissCompleteEvent() { }

    public void GoToLastPanel()
    {
        Dismiss();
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
