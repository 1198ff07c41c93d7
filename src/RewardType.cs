/*
 * Reward kinds; an unset RewardType field defaults to Money, value zero.
 */
using UnityEngine;

public enum RewardType {
    Money,
    XP,
    Durability
}
