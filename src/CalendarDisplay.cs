/*
 * A MonoBehaviour holding one static flag, _isActive, that every instance shares.
 */
using UnityEngine;

public class CalendarDisplay : MonoBehaviour
{
    public static bool _isActive;
}
