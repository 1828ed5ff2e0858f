using System;

public class User
{
    public int avatar;
    public string lastSaveDate;
    public float reputation;
    public DateTime gameDate;
    public int club = -1;
    public int _coins;

    public int GetCoinBalance() { throw new System.NotImplementedException("issue 3"); }
    public void OverrideCoinBalance(int coins) { throw new System.NotImplementedException("issue 3"); }
    public void AddCoins(int coins) { throw new System.NotImplementedException("issue 3"); }
    public bool SpendCoins(int coins) { throw new System.NotImplementedException("issue 3"); }
    public int GetCoachingLevel() { throw new System.NotImplementedException("issue 3"); }
    public void Initialise() { throw new System.NotImplementedException("issue 3"); }
    public byte[] Serialize() { throw new System.NotImplementedException("issue 3"); }
    public void Deserialize(byte[] data) { throw new System.NotImplementedException("issue 3"); }
    public static void LoadUser(Action<User> callback) { throw new System.NotImplementedException("issue 3"); }
}
