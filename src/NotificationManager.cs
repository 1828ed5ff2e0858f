using UnityEngine;

/// <summary>
/// The device's notifications are not rebuilt here: the prompts only log.
/// </summary>
public class NotificationManager : MonoBehaviour
{
    public static NotificationManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void CheckNotificationPrompts()
    {
        Debug.Log("Notification prompts checked");
    }

    public void SetUpReturnNotifications()
    {
        Debug.Log("Return notifications set up");
    }
}
