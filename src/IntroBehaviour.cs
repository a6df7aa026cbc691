/*
 * Counts frame time until the intro clip's length has passed, then asks the skip behaviour once to
 * enter the next scene.
 */
using UnityEngine;

public class IntroBehaviour : MonoBehaviour
{
    public SkipBehaviour skipBehaviour;
    public AnimationClip introAnimation;
    private float animationTimeToPass;
    private float animationTimePassed;
    
    private void OnEnable()
    {
        animationTimeToPass = introAnimation.length;
    }

    // Update is called once per frame
    void Update()
    {
        // Returns early once the threshold is reached, so a zero-length clip never triggers the
        // scene change, since 0 >= 0 holds on the first frame.
        if (animationTimePassed >= animationTimeToPass)
        {
            return;
        }
        
        animationTimePassed += Time.deltaTime;
        if (animationTimePassed >= animationTimeToPass)
        {
            skipBehaviour.TryEnterNextScene();
        }
    }
}
