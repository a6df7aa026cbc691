/*
 * Switches this object's mesh material between the one it started with and an obscured material.
 * Awake stores the renderer and the original material. ToggleVisibility(true) restores the
 * original, false applies NewMat, and IsObscured follows the choice.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class Obscurable : MonoBehaviour
{
    [Header("Reference")]
    [Tooltip("The material this object will switch to when it's obscuring")]
    [InspectorName("Obscured Material")]
    public Material NewMat;

    [Header("Debug value")]
    [Tooltip("[ReadOnly] Bool which indicates if the object is obscured or not")]
    public bool IsObscured = false;

    /// <summary>
    /// The shader property names are turned into integer IDs once, when the field is initialised.
    /// </summary>
    public int CutoutPosID = Shader.PropertyToID("cutoutPosition");
    public int SizeID = Shader.PropertyToID("cutoutSize");
    public bool CutoutActive = true;

    private MeshRenderer meshRend;
    private Material ogMat;
    public Material WallCutoutMaterial;
    public Material WallRegularMaterial;
    public LayerMask Mask;

    private void Awake()
    {
        meshRend = this.GetComponent<MeshRenderer>();
        ogMat = meshRend.material;
    }

    public void ToggleVisibility(bool visible)
    {
        // With no NewMat assigned, the method returns at once and leaves the material and
        // IsObscured unchanged.
        if (NewMat == null)
        {
            Debug.LogWarning("This obscurable object doesn't have a material reference!");
            return;
        }
        meshRend.material = visible ? ogMat : NewMat;
        IsObscured = !visible;
    }
}
