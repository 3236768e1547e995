/*
 * Bonus kinds with explicit values 1 to 6; no member is 0.
 */
using UnityEngine;

public enum EM_BonusStyle
{
    invite = 1,
    send = 2,
    receive = 3,
    GCM = 4,
    LevelUP = 5,
    Race = 6,


}
