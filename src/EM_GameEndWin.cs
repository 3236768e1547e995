/*
 * Game end window modes: OnlyEnd is 0, ShowReward is 1.
 */
using UnityEngine;


public enum EM_GameEndWin
{
    OnlyEnd = 0,
    ShowReward = 1,
}
