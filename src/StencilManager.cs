using DG.Tweening;
using UnityEngine;

public class StencilManager : MonoBehaviour
{
    public float CutoutResizeDuration;
    public float CutoutMaxSize;
    public GameObject StencilMaskObject;
    public LayerMask HitDetectionMask;
    public bool CutoutActive = true;

    private bool isBehindWall;
    private bool active;
    private Camera mainCam;
    private Vector3 initScale;
    private float sizeGetter;
    private bool grow;
    private Tweener resizerTweener;

    private void Start()
    {
        mainCam = Camera.main;
        initScale = transform.localScale;
        // The events are static, so these handlers are removed in OnDestroy to stop calls into a
        // destroyed manager.
        Interactable.interactionStartedEventStat += HideStencil;
        Interactable.interactionStoppedEventStat += ShowStencil;
        // The mask starts at zero scale, so no cutout shows until the first wall hit.
        StencilMaskObject.transform.localScale = Vector3.zero; //initially hides stencil mask
    }

    private void Update()
    {
        // While an interaction runs, neither detection nor resizing happens.
        if (!CutoutActive) { return; }

        DetectObscuration();
        ManageCutoutSize();
    }

    private void HideStencil(Interactable interaction)
    {
        CutoutActive = false;
        // The mask is zeroed, so the next wall hit after the interaction grows it again.
        isBehindWall = false;
        if (StencilMaskObject != null)
        {
            StencilMaskObject.transform.localScale = Vector3.zero;
        }
    }

    private void ShowStencil(Interactable interaction)
    {
        CutoutActive = true;
    }

    /// <summary>
    /// Uses a raycast to determine if there is any object (restricted to the HitDetectionMask) 
    /// between the two of the game object and the main camera.
    /// </summary>
    private void DetectObscuration()
    {
        Vector3 cameraPos = mainCam.transform.position;
        Vector3 dir = cameraPos - transform.position;
        Ray ray = new Ray(transform.position, dir.normalized);
        Debug.DrawLine(transform.position, transform.position + dir, Color.yellow);

        // The ray runs from this object toward the camera for 1000 units. isBehindWall makes each
        // enter or leave edge restart the tween only once, not every frame.
        if (Physics.Raycast(ray, 1000f, HitDetectionMask) && !isBehindWall) //if there is any object between the two then it's behind a wall
        {
            ChangeCutoutTweener();
            grow = true;
            isBehindWall = true;
        }
        else if (!Physics.Raycast(ray, 1000f, HitDetectionMask) && isBehindWall)
        {
            ChangeCutoutTweener();
            grow = false;
            isBehindWall = false;
        }
    }

    /// <summary>
    /// Sets the localscale of the stencil cutout object using a tweener with a growOut speed when behind a wall
    /// </summary>
    private void ManageCutoutSize()
    {
        // Scale is driven only while the tween runs. After it completes, the last scale stays as
        // it is.
        if (resizerTweener != null && resizerTweener.active)
        {
            if (grow)
            {
                // position is elapsed tween time, so size grows linearly with it. For example,
                // with duration 0.5, max 4 and position 0.25, sizeval is 2. It is then divided per
                // axis by the initial scale.
                float sizeval = (resizerTweener.position / CutoutResizeDuration) * CutoutMaxSize;
                StencilMaskObject.transform.localScale = new Vector3(sizeval / initScale.x, sizeval / initScale.y, sizeval / initScale.z);
            }
            else
            {
                float sizeVal = ((resizerTweener.position / CutoutResizeDuration) * CutoutMaxSize) - CutoutMaxSize;
                StencilMaskObject.transform.localScale = new Vector3(sizeVal / initScale.x, sizeVal / initScale.y, sizeVal / initScale.z);
            }
        }
    }

    /// <summary>
    /// Change and tween the value stored in the SizeGetter variable
    /// </summary>
    private void ChangeCutoutTweener()
    {
        // ManageCutoutSize reads the tween's elapsed position, not sizeGetter. The tween always
        // targets CutoutMaxSize, whether growing or shrinking.
        sizeGetter =  StencilMaskObject.transform.localScale.x * initScale.x;
        resizerTweener = DOTween.To(() => sizeGetter, x => sizeGetter = x, CutoutMaxSize, CutoutResizeDuration);
    }

    private void OnDestroy()
    {
        Interactable.interactionStartedEventStat -= HideStencil;
        Interactable.interactionStoppedEventStat -= ShowStencil;
    }
}
