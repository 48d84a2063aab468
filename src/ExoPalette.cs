/*
 * Uploads colors once to the material's _Colors array, then passes each rendered camera frame
 * through that material.
 */
using UnityEngine;

public class ExoPalette : MonoBehaviour
{
    public Material posterizer;
    public Color[] colors;

    private void Awake()
    {
        posterizer.SetColorArray("_Colors", colors);
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, posterizer);       
    }
}
