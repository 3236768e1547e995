/*
 * Single invite kind, FBInvite at 1; the default 0 has no name.
 */
using UnityEngine;

public enum EM_FBInviteStyle
{
    FBInvite = 1,
}
