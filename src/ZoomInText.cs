/*
 * Animates text by scaling it along an easing curve and driving its x position along another
 * curve, both timed from the moment it is enabled. It hides and resets itself when a round starts.
 * In multiplayer mode it uses the alternative scale curve.
 */
using Utils;
using UnityEngine;

public class ZoomInText : MonoBehaviour
{

    public AnimationCurve scaleEasing;
    public AnimationCurve scaleEasingAlternative;
    public AnimationCurve horizontalOffset;
    public float scaleSpeed = 0.2f;
    public float horizontalSpeed;
    public float maxOffset;
    private float timePassed;
    private Transform _transform;
    private bool easingCompleted;
    private Vector3 origPos;
    private AnimationCurve _selectedScaleEasing;

    void Awake()
    {
        _transform = GetComponent<Transform>();
        origPos = _transform.position;
    }

    void Start()
    {

    }
	
    void Update()
    {

        timePassed += Time.deltaTime;

        // Curves are sampled at elapsed seconds times the speed, so a speed of 0.2 reaches curve
        // time 1 after 5 seconds.
        var s = _selectedScaleEasing.Evaluate(timePassed * scaleSpeed);
        _transform.localScale = new Vector3(s, s, 1);

        var h = horizontalOffset.Evaluate(timePassed * horizontalSpeed) * maxOffset;
        // The curve value times maxOffset becomes the world x outright. y and z keep their current
        // values.
        _transform.position = new Vector3(h, _transform.position.y, _transform.position.z);
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the handler attached only while
        // the object is active.
        BaseScene.GameStateChanged += DisableText;
        timePassed = 0;
        _selectedScaleEasing = scaleEasing;
        if (SingletonBase<GameManager>.Instance.selectedGameMode == GameMode.Multiplayer)
        {
            _selectedScaleEasing = scaleEasingAlternative;
        }
    }

    void OnDisable()
    {
        BaseScene.GameStateChanged -= DisableText;
    }


    private void DisableText(GameStateEvent gameState)
    {
        if (gameState == GameStateEvent.RoundStarted)
        {
            // Putting back the Awake position and a zero scale before deactivating makes the next
            // enable start from that state.
            _transform.position = origPos;
            _transform.localScale = new Vector3(0, 0, 0);
            gameObject.SetActive(false);
        }
    }
}
