/*
 * Create makes one GameManager object that survives scene loads and exposes it as Instance.
 * GetMyClub turns the current user's club ID into a Club.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public static void Create()
    {
        if (Instance == null)
        {
            GameObject gameObject = new GameObject("GameManager");
            Instance = gameObject.AddComponent<GameManager>();
            DontDestroyOnLoad(gameObject);
        }
    }

    public Club GetMyClub()
    {
        User user = DataManager.Instance.CurrentUser;
        // Having no user, or a negative club ID (-1 by default), means no club.
        return user == null || user.club < 0 ? null : Club.GetClub(user.club);
    }
}
