using UnityEngine;

/// <summary>
/// Singleton that switches the render-texture output, the object that shows the camera's
/// low-resolution picture.
/// </summary>
public class RenderTextureManager : MonoBehaviour
{
    public static RenderTextureManager Instance;

    public GameObject RenderTextureOutput;

    void Awake()
    {
        Instance = this;
    }

    public void EnableRenderTexture()
    {
        RenderTextureOutput.SetActive(true);
    }

    public void DisableRenderTexture()
    {
        RenderTextureOutput.SetActive(false);
    }
}
