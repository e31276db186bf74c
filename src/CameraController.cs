/*
 * Sets the camera's orthographic zoom from the screen shape at start and offers a shake that
 * jitters the camera, then restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private bool shake = false;
    [SerializeField] private float shakeTime;
    [SerializeField] private float shakeAmount;

    private void Start()
    {
        float targetAspect = Camera.main.aspect;
        float screenAspect = 4f / 3f;
        // Only an aspect exactly equal to 4:3 gets the larger size 8.25; any other shape gets 7.
        Camera.main.orthographicSize = targetAspect == screenAspect ? 8.25f : 7f;
    }

    public void CameraShake()
    {
        // Ignores calls while a shake is running, so the saved rest position stays correct.
        if (shake) return;
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        shake = true;
        float timer = shakeTime;
        Vector3 savePosition = transform.position;

        while (timer > 0)
        {
            Vector3 shakePosition = Random.insideUnitSphere * shakeAmount;
            transform.position = savePosition + new Vector3(shakePosition.x, shakePosition.y, 0);
            timer -= Time.deltaTime;
            yield return null;
        }

        transform.position = savePosition;
        shake = false;
    }
}
