/*
 * Account kinds with implicit values: Guest 0, FaceBook 1, None 2.
 */
using UnityEngine;

public enum EM_AccoutStyle
{
    Guest = 0,
    FaceBook ,
    None,
}
