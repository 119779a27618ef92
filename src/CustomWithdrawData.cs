/*
 * Plain data holder with a single float balance value.
 */
using UnityEngine;

public class CustomWithdrawData
{
    public float balance_value;
}
