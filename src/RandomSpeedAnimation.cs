/*
 * Staggers an Animator by keeping it disabled for a random 0 to 2 seconds after Awake, then
 * enabling it at a random speed between minSpeed and maxSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomSpeedAnimation : MonoBehaviour
{
    public float minSpeed = 0.5f , maxSpeed = 1f;
    public void Awake ( )
    {
        StartCoroutine ( RandomDelay ( ) );
    }

    IEnumerator RandomDelay ( )
    {
        Animator anim = this . GetComponent<Animator> ( );
        anim . enabled = false;

        yield return new WaitForSeconds ( Random . Range ( 0f , 2f ) );

        anim . enabled = true;
        anim . speed = Random . Range ( minSpeed , maxSpeed );

    }
}
