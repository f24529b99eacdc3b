/*
 * Plays the clips in PlayList one after another on the object's AudioSource. When PlayOnAwake is
 * set, it restarts from the first clip each time the scene loader raises OnDoneHandler. It fades
 * to silence over half a second when a mission fails or completes. Non-looping clips are advanced
 * by a coroutine that checks every CheckDelay seconds whether playback is near the clip's end or
 * near EndFrame.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Audio player that is managed by a Sequence Player object.
/// </summary>
public partial class AudioSequencePlayer : MonoBehaviour
{
    public bool PlayOnAwake;
    public AudioData[] PlayList;
    public float CheckDelay = 0.25f;

    private AudioSource source;
    private int playIndex;

    // Past the last clip the list starts over.
    public int PlayIndex
    {
        get { return playIndex; }
        set { playIndex = value < PlayList.Length ? value : 0; }
    }

    void Awake()
    {
        source = GetComponent<AudioSource>();
        if (PlayOnAwake) LoadInScenes.OnDoneHandler += OnStart;
        MissionEvents.OnMissionFail += FadeOut;
        MissionEvents.OnMissionComplete += FadeOut;
    }

    void FadeOut()
    {
        source.DOFade(0, 0.5f);
    }

    void OnStart()
    {
        Stop();
        Play();
    }

    public void Stop()
    {
        PlayIndex = 0;
        source.Stop();
    }

    /// <summary>
    /// StopAllCoroutines leaves only the checker for the current entry. EndFrame is compared with
    /// source.time, so it counts seconds, and a negative value means the clip's full length is
    /// used. The volume is set back to 1 to undo an earlier fade.
    /// </summary>
    void Play()
    {
        AudioData current = PlayList[PlayIndex];
        source.clip = current.Clip;
        StopAllCoroutines();

        if (!current.Loop && current.EndFrame < 0) StartCoroutine(CheckTime());
        else if (!current.Loop) StartCoroutine(CheckTime(current.EndFrame));
        else source.loop = true;

        source.Play();
        source.volume = 1;
    }

    IEnumerator CheckTime()
    {
        while (true)
        {
            // The switch happens up to CheckDelay seconds before the end. Example: with a 30 s
            // clip and CheckDelay 0.25, Next fires once time passes 29.75.
            if (source.clip != null) if (source.time > source.clip.length - CheckDelay) Next();
            yield return new WaitForSeconds(CheckDelay);
        }
    }

    IEnumerator CheckTime(float endTime)
    {
        while (true)
        {
            if (source.time > endTime - CheckDelay) Next();
            yield return new WaitForSeconds(CheckDelay);
        }
    }

    void Next()
    {
        PlayIndex++;
        Play();
    }

    void OnDisable()
    {
        MissionEvents.OnMissionFail -= FadeOut;
        MissionEvents.OnMissionComplete -= FadeOut;
        if (PlayOnAwake) LoadInScenes.OnDoneHandler -= OnStart;
    }
}
