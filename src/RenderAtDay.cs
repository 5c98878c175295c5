/*
 * Shows this object's renderer only while the referenced Sky reports day. Because of
 * ExecuteInEditMode, it runs in the editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderAtDay : MonoBehaviour
{
    public Sky sky;

    protected void OnEnable()
    {
        // Without a Sky the component turns itself off, so Update never reads a missing reference.
        if (!sky)
        {
            Debug.LogError("Sky instance reference not set. Disabling script.");
            enabled = false;
        }
    }

    protected void Update()
    {
        // Needs a Renderer on the same GameObject and re-reads the sky state every frame.
        GetComponent<Renderer>().enabled = sky.IsDay;
    }
}
