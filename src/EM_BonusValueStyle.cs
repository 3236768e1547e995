/*
 * Bonus value kinds: Bonus is 1, FreeSpin is 2, nothing at 0.
 */
using UnityEngine;

public enum EM_BonusValueStyle
{
    Bonus = 1,
    FreeSpin = 2,
}
