using UnityEngine;

public class Avatar : MonoBehaviour
{
    public int _seed;

    // No art here: the seed is only kept.
    public void SetFromSeed(int seed)
    {
        _seed = seed;
    }
}
