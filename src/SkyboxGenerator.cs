/*
 * RenderSkybox only logs a message, and Resolution is not read here.
 */
using UnityEngine;

public class SkyboxGenerator : MonoBehaviour
{
    public int Resolution = 1024;

    public void RenderSkybox()
    {
        Debug.Log("RenderSkybox() is only supported in the Unity editor on desktop platforms.");
    }
}
