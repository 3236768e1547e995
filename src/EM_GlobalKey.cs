/*
 * Global key names; isCheckedVer, at 0, is the only member.
 */
using UnityEngine;

public enum EM_GlobalKey
{
    isCheckedVer = 0,
}
