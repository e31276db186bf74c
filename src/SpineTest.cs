/*
 * Drives a scripted cutscene from a timeline. It takes the first clip of each output track as a
 * cue and triggers character animations as the elapsed time passes each cue's start. It loads
 * Level 1 once the director's duration has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Timeline;
using System.Linq;
using System;
using UnityEngine.Playables;

public class SpineTest : MonoBehaviour
{
    bool change;
    public TimelineAsset timeAsset;
    public PlayableDirector direct;
    public Animator animFireboy;
    public Animator animWaterboy;

    float currentTime;
    int indexClips;

    /// <summary>
    /// Cues in track order, one for each track that has at least one clip; indexClips points at the
    /// next cue to fire.
    /// </summary>
    private List<TimelineClip> _clips = new List<TimelineClip> ( );

    private void Awake ( )
    {
        var number_track = timeAsset . outputTrackCount;
        for ( var idx = 0; idx < number_track; idx++ )
        {
            var clips = timeAsset . GetOutputTrack ( idx ) . GetClips ( );
            _clips . AddRange ( clips . Take ( 1 ) );
        }
    }
    void Update ( )
    {
        // Elapsed time is counted with scaled frame time, apart from the director's own clock.
        currentTime += Time . deltaTime;
        if ( indexClips < _clips . Count)
        {
            // At most one cue fires per frame, so several cues whose starts have already passed
            // fire on successive frames.
            if ( currentTime > _clips [ indexClips ] . start )
            {
                // Cue 2 and any cue past 6 play nothing but still advance the index.
                switch ( indexClips )
                {
                    case 0:
                        animWaterboy . Play ( "Cry" );
                        break;
                    case 1:
                        animFireboy . Play ( "Cry" );
                        break;
                    case 3:
                        animFireboy . Play ( "Jump" );
                        animWaterboy . Play ( "Jump" );
                        break;
                    case 4:
                        animFireboy . Play ( "Walk" );
                        animWaterboy . Play ( "Walk" );
                        break;
                    case 5:
                        animFireboy . Play ( "Idle" );
                        animWaterboy . Play ( "Idle" );
                        break;
                    case 6:
                        animFireboy . Play ( "Dance" );
                        animWaterboy . Play ( "Dance" );
                        break;
                }
                indexClips++;
            }
        }

        // The change flag keeps the level switch to a single time, since Update keeps running
        // after the duration is reached.
        if ( currentTime >= ( float ) direct . duration && change == false )
        {
            change = true;
            DataManagement . instance . CurrentLevel = Config . startLevel;
            SceneNavigation . instance . LoadScene ( "Level 1" );
        }
    }
}
