/*
 * Holds two side flags and a live count; OnDamage does nothing.
 */
using UnityEngine;

public class Crystal : MonoBehaviour
{
    public bool isHaveLeft;
    public bool isHaveRight;
    public int live = 1;

    void OnDamage()
    {
    }
}
