/*
 * Each frame, sends the distance from this object to a named object to the Distance parameter of
 * the AudioManager's 3D outdoor ambience effect. Start finds the target by name once, and the
 * value is logged about every three seconds.
 */
using UnityEngine;

public class Distance2 : MonoBehaviour
{
    public string referenceName;
    private Transform Player;
    private Transform ScriptHolderObject;
    public float distanceUnity;
    float timerReset = 3;
    float timer;

    private void Start()
    {
        ScriptHolderObject = this.transform;

        GameObject playerObject = GameObject.Find(referenceName);
        if (playerObject != null)
        {
            Player = playerObject.transform;
        }
        else
        {
            Debug.LogError(referenceName + " not found!");
        }
    }

    void Update()
    {
        distanceUnity = Vector3.Distance(Player.position, ScriptHolderObject.position);
        AudioManager.Instance.sfxAmbOutdoor3D.SetParameter("Distance", distanceUnity);
        // Frame time adds up until it reaches 3. The timer then goes back to zero and one log line
        // is written.
        timer += Time.deltaTime;
        if (timer >= timerReset)
        {
            timer = 0;
            Debug.Log("Distance to: " + this.gameObject + distanceUnity);
        }
    }
}
