/*
 * Box states: AnimBox is 0 and boxOpenStateWaitAnim is 1.
 */
using UnityEngine;


public enum EM_GameBox
{
    AnimBox=0,
    boxOpenStateWaitAnim=1,
}
