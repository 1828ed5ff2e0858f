/*
 * Exposes the UIManager that woke last as Instance. Once locked, input stays locked, since the
 * setter is private and only LockInput sets it.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public bool InputLocked { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void LockInput()
    {
        InputLocked = true;
    }
}
