using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    public static NotificationManager Instance;

    public void CheckNotificationPrompts() { throw new System.NotImplementedException("issue 3"); }
    public void SetUpReturnNotifications() { throw new System.NotImplementedException("issue 3"); }
}
