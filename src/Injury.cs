/*
 * Plain data holder pairing an injury name with a healing rate.
 */
using UnityEngine;

public class Injury
{
    public string _name;
    public float _healingRate;
}
