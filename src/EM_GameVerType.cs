/*
 * Version kinds numbered from 1: testLocal, Web91, then apple at 3.
 */
using UnityEngine;


public enum EM_GameVerType
{
    testLocal = 1,
    Web91 = 2,
    apple = 3,

}
