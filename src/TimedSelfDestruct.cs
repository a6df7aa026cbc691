/*
 * Destroys its own GameObject once the serialized number of seconds has passed since Awake.
 */
using System.Collections;
using UnityEngine;

public class TimedSelfDestruct : MonoBehaviour
{
    [SerializeField] private float time;

    private void Awake()
    {
        StartCoroutine(Delay());
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
