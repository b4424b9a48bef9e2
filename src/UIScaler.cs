/*
 * On each enable, stretches this RectTransform's sizeDelta to the canvas width, height or both,
 * and leaves the other axis unchanged.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour
{
    public Canvas canvas;
    public bool fillWidth;
    public bool fillHeight;
    private RectTransform _rectTransform;
    private float _canvasHeight;
    private float _canvasWidth;

    void Awake()
    {
        _rectTransform = gameObject.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        if (canvas == null)
        {
            canvas = GetComponentInParent<Canvas>();
        }

        // A canvas found in the parents is stored in the field and reused on later enables. The
        // sizes are read again on every enable, and Abs turns a negative sizeDelta into a positive
        // size.
        _canvasHeight = Mathf.Abs(canvas.GetComponent<RectTransform>().sizeDelta.y);
        _canvasWidth = Mathf.Abs(canvas.GetComponent<RectTransform>().sizeDelta.x);

        if (fillHeight)
        {
            FillCanvasHeight();
        }

        if (fillWidth)
        {
            FillCanvasWidth();
        }
    }

    private void FillCanvasWidth()
    {
        var size = new Vector2(_canvasWidth, _rectTransform.sizeDelta.y);
        _rectTransform.sizeDelta = size;
    }

    private void FillCanvasHeight()
    {
        var size = new Vector2(_rectTransform.sizeDelta.x, _canvasHeight);
        _rectTransform.sizeDelta = size;
    }

}
