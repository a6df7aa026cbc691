/*
 * Each frame, sends the distance between this object and a named object to the Distance parameter
 * of the AudioManager's rumble effect. The named object is found once in Start with
 * GameObject.Find, and the value is logged about every three seconds.
 */
using UnityEngine;

public class Distance : MonoBehaviour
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
        AudioManager.Instance.sfxRumble.SetParameter("Distance", distanceUnity);
        // The timer resets to zero and drops any overshoot, so the gap between logs is slightly
        // over three seconds.
        timer += Time.deltaTime;
        if (timer >= timerReset)
        {
            timer = 0;
            Debug.Log("Distance to: " + this.gameObject + distanceUnity);
        }
        
    }
}
