/*
 * Listener that User calls with the new balance or level after each assignment.
 */
using UnityEngine;

public interface IUser
{
    void OnUserBalanceChanged(int val);

    void OnUserLVChanged(int val);
}
