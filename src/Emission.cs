using UnityEngine;

public class Emission : MonoBehaviour
{
    Color emColor;
    Renderer rend;

    // Start is called before the first frame update
    void Start()
    {
        // The color is read once, so later changes to the emission color are not picked up.
        emColor = GetComponent<Renderer>().material.GetColor("_EmissionColor");
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        DynamicGI.SetEmissive(rend, emColor);
    }
}
