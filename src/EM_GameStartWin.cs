/*
 * Game start window modes: OnlyStart is 0, ThreeSelectOne is 1.
 */
using UnityEngine;


public enum EM_GameStartWin
{
    OnlyStart = 0,
    ThreeSelectOne = 1,
}
