using System;
using UnityEngine;

public class TransitionManager : MonoBehaviour
{
    // No animation: the transition ends at once.
    public void PlayTransition(TransitionPlacement placement, Action onComplete)
    {
        gameObject.SetActive(placement == TransitionPlacement.BringIn);
        onComplete();
    }
}
