using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public static void Create() { throw new System.NotImplementedException("issue 3"); }
    public Club GetMyClub() { throw new System.NotImplementedException("issue 3"); }
}
