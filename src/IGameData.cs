/*
 * Receives the new value of each game-data counter, one method per counter.
 */
using UnityEngine;

public interface IGameData
{
    void OnCurQuestionNumberChanged(int val);

    void OnCurCorrectSizeChanged(int val);

    void OnCurContinuousCorrectSizeChanged(int val);

    void OnCurLuckyDrawSizeChanged(int val);
    void OnCurLuckyDrawSizeLevelChanged(int val);
}
