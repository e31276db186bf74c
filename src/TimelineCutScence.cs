/*
 * Plays a timeline cutscene while game time is frozen and lets a mouse click skip to the end of
 * the current section. Once every section is done, it waits for another click, then fades the
 * overlay out, restores the time scale and hides itself. StartPlayCutscene begins the process.
 * CutSceneProcess treats the first clip of each track as a section and counts real time, because
 * the time scale is zero throughout.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using System.Linq;
using System.Collections.Generic;

public class TimelineCutScence : MonoBehaviour
{
    public TimelineAsset timeAsset;
    public PlayableDirector direct;
    public CanvasGroup canvasGroup;
    private bool isPlaying;
    /// <summary>
    /// The time scale from before the cutscene, which FadedCutscene restores.
    /// </summary>
    float currentTimeScale;
    public void StartPlayCutscene ( )
    {
        isPlaying = true;
        direct . Play ( );
        currentTimeScale = Time . timeScale;
        // A zero time scale pauses game time, while these coroutines still step each frame and
        // advance on unscaled time.
        Time . timeScale = 0.0f;
        StartCoroutine ( CutSceneProcess ( ) );
    }

    IEnumerator FadedCutscene ( )
    {
        canvasGroup . alpha = 1f;
        // Alpha drops by one per real second, so the fade from 1 to below 0.1 takes about 0.9
        // seconds before the object is deactivated.
        while ( canvasGroup . alpha > 0.1f )
        {
            canvasGroup . alpha -= Time . unscaledDeltaTime;
            yield return null;
        }
        Time . timeScale = currentTimeScale;
        gameObject . SetActive ( false );
    }

    IEnumerator CutSceneProcess ( )
    {
        var number_track = timeAsset . outputTrackCount;

        var _clips = new List<TimelineClip> ( );

        for ( var idx = 0; idx < number_track; idx++ )
        {
            var clips = timeAsset . GetOutputTrack ( idx ) . GetClips ( );
            // Only the first clip of each output track counts, and each one is a skippable section
            // in track order; a track with no clips adds none.
            _clips . AddRange ( clips . Take ( 1 ) );
        }

        var _currentTime = 0.0f;
        var _currentSkipIndex = 0;

        while ( isPlaying )
        {
            _currentTime += Time . unscaledDeltaTime;
            // Moves to the next section once its start has passed; the clamp keeps the index
            // inside the list.
            if ( _currentSkipIndex < _clips . Count - 1 && _currentTime > _clips [ _currentSkipIndex + 1 ] . start )
            {
                _currentSkipIndex++;
                _currentSkipIndex = Mathf . Clamp ( _currentSkipIndex , 0 , _clips . Count - 1 );
            }

            if ( Input . GetMouseButtonDown ( 0 ) )
            {
                // A click jumps to 0.1 seconds before the current section ends and moves the index
                // past it; a section starting at 2 with duration 3 sets the time to 4.9.
                _currentTime = ( float ) ( _clips [ _currentSkipIndex ] . start + _clips [ _currentSkipIndex ] . duration - 0.1f );
                _currentSkipIndex++;
                direct . time = _currentTime;
            }
            // An index equal to Count means every section was passed or skipped, which ends the
            // first loop.
            if ( _currentSkipIndex == _clips . Count )
            {
                isPlaying = false;
            }
            yield return null;
        }
        // After the sections end, the next click starts the fade and ends this coroutine.
        while ( isPlaying == false )
        {
            if ( Input . GetMouseButtonDown ( 0 ) )
            {
                StartCoroutine ( FadedCutscene ( ) );
                yield break;
            }
            yield return null;
        }
    }
    public void Test ( string t , int t2 )
    {

    }
}
