/*
 * Sets the orthographic camera's size on Start so the view spans the level's width, capped so the
 * view is never taller than the level.
 */
using Utils;
using UnityEngine;
using UnityEngine.UI;

public class CameraResizer : MonoBehaviour
{
    private float editorAspectRatio;

    void Start()
    {
        ResizeCamera();
    }

    void Update()
    {
    }

    public float TargetOrthoHeight()
    {
        var cam = GetComponent<Camera>();
        float targetHalfWidth = GlobalConstants.LevelWidthInPixels / 2f;
        float aspect = (float)Screen.width / (float)Screen.height;
        float realHalfWidth = cam.orthographicSize * aspect;
        // This works out to targetHalfWidth / aspect. For example, a half-width of 960 on a 16:9
        // screen gives 540.
        float adjustedHeight = cam.orthographicSize / (realHalfWidth / targetHalfWidth);

        if (adjustedHeight * 2 > (GlobalConstants.LevelHeightInPixels))
        {
            adjustedHeight = GlobalConstants.LevelHeightInPixels / 2f;
        }
        return adjustedHeight;
    }
    
    private void ResizeCamera()
    {
        GetComponent<Camera>().orthographicSize = TargetOrthoHeight();
    }
}
