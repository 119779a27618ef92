/*
 * Global audio access point. Awake stores the instance for GetIns and adds a non-looping
 * AudioSource for question and result clips; click sounds use a separately assigned source. Clips
 * load from Resources under Sounds/. PlayQuestionAndIntervalLoop replays a question clip after its
 * length plus an interval, and mCurPlayTag lets stale repeats drop out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioMgr : MonoBehaviour
{
    public AudioSource mClickAudioSource;
    public AudioSource mQUestionAudioSource;

    /// <summary>
    /// Set in Awake, so GetIns returns null until an AudioMgr has awoken, and a later instance
    /// replaces an earlier one.
    /// </summary>
    protected static AudioMgr mIns;
    protected string mCurPlayTag;

    public static AudioMgr GetIns()
    {
        return mIns;
    }

    void Awake()
    {
        mQUestionAudioSource = gameObject.AddComponent<AudioSource>();
        mQUestionAudioSource.loop = false;

        mIns = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayClickSound()
    {
        mClickAudioSource.Play();
    }

    public void PlayAnswerResult(bool isCorrect)
    {
        if (isCorrect)
        {
            PlaySound("其它音效/答题正确音效");
        }
        else
        {
            PlaySound("其它音效/答题错误音效");
        }
    }

    public AudioClip PlayQuestion(string audioPath)
    {
        return PlaySound(string.Format("读题音效/{0}", audioPath));
    }

    /// <summary>
    /// Every clip plays on the one shared source, so starting any clip cuts off the one already
    /// playing; a result sound, for example, ends the question reading.
    /// </summary>
    public AudioClip PlaySound(string audioPath)
    {
        var clip = Resources.Load<AudioClip>(string.Format("Sounds/{0}", audioPath));
        mQUestionAudioSource.clip = clip;
        mQUestionAudioSource.Play();
        return clip;
    }

    public void PlayQuestionAndIntervalLoop(string audioPath, float intervalS)
    {
        // The path serves as a token: a different question or StopQuestion changes it, and that
        // cancels any pending repeat. A repeat still pending from an earlier start is stopped, so
        // the same question drawn again keeps one loop.
        StopAllCoroutines();
        mCurPlayTag = audioPath;
        var clip = PlayQuestion(audioPath);
        var clipLength = clip.length;
        // The wait is clip length plus interval, so a 3 s clip with an interval of 8 repeats every
        // 11 s.
        StartCoroutine(WaitAndCall(audioPath, clipLength + intervalS, delegate ()
        {
            PlayQuestionAndIntervalLoopCall(audioPath, intervalS);
        }));
    }

    protected void PlayQuestionAndIntervalLoopCall(string audioPath, float intervalS)
    {
        if (!audioPath.Equals(mCurPlayTag))
        {
            return;
        }
        PlayQuestionAndIntervalLoop(audioPath, intervalS);
    }

    IEnumerator WaitAndCall(string audioPath, float waitS, System.Action finishCallBack)
    {
        yield return new WaitForSeconds(waitS);
        // The tag is checked again after the wait. If StopQuestion cleared it or another path
        // replaced it, the callback is skipped and the loop ends.
        if (audioPath.Equals(mCurPlayTag))
        {
            if (finishCallBack != null)
            {
                finishCallBack();
            }
        }
    }


    public void StopQuestion()
    {
        mQUestionAudioSource?.Stop();
        // Clearing the tag stops future repeats as well as the current sound.
        mCurPlayTag = null;
    }

}
