/*
 * Tips kinds; Notice, at 0, is the only member.
 */
using UnityEngine;


public enum EM_TipsStyle
{
    Notice=0,
}
