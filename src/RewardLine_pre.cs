/*
 * Empty view component that adds nothing to ViewBase.
 */
using UnityEngine;

public class RewardLine_pre : ViewBase {
}
