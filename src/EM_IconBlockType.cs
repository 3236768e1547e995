/*
 * Icon block kinds; Block2x2 is 2 and Block3x3 is 3.
 */
using UnityEngine;

public enum EM_IconBlockType
{
    None=0,
    Block2x2 = 2,
    Block3x3=3,
}
