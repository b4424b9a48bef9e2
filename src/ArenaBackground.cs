/*
 * Drives the arena's stadium backdrop. It follows the main camera at half speed for parallax and
 * shows or hides crowd excitement in response to BaseScene events. When a player scores, the crowd
 * goes to full opacity and a cheer timer starts. While the timer runs, Update spawns one pooled
 * camera flash per frame at a random spot near one of fifteen anchor points. Finished flashes are
 * deactivated. A round start stops the cheer and dims the crowd back to 0.3.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaBackground : MonoBehaviour
{
    public GameObject cameraFlash;
    public GameObject crowd;
    public GameObject screenPlaceHolder;
    public GameObject parallaxChild;
    public GameObject skyBoxChild;

    public ChildOpacity crowdOpacity;

    Animator crowdAnimator;
    SpriteRenderer crowdRenderer;

    Vector2[] centerPositions;

    List<Animator> flashes;
    Utils.DynamicGameObjectPool flashPool;
    
    /// <summary>
    /// forLaunch assets changed, this should sync up with celbration anim of crowd, but preloading it would be expensive //
    /// </summary>
    float cheerDuration = 4.0f;

    bool flashCameras;

    float cheerTimer;

    float defaultCheerAnimationSpeed;

    Camera _camera;

    void Awake()
    {
        // 15 is the initial pool size and list capacity. The pool grows by 5 and parents its objects
        // under this transform.
        flashes = new List<Animator>(15);
        flashPool = new Utils.DynamicGameObjectPool(cameraFlash, 15, 5, transform);

        centerPositions = new Vector2[]
        {
            // center screen positions, roughly
            new Vector2(25  , 130),
            new Vector2(120 , 130),
            new Vector2(227 , 130),
            new Vector2(340 , 130),
            new Vector2(435 , 130),
            new Vector2(25  , 205),
            new Vector2(120 , 195),
            new Vector2(227 , 190),
            new Vector2(340 , 195),
            new Vector2(435 , 205),
            new Vector2(25  , 60),
            new Vector2(120 , 60),
            new Vector2(227 , 60),
            new Vector2(340 , 60),
            new Vector2(435 , 60),
        };

        // fix center based upon actual screen ratio
        for (int i = 0; i < centerPositions.Length; ++i)
        {
            // Moves the anchors so that (227, 153.5) becomes the origin. For example, (25, 130)
            // becomes (-202, -23.5).
            centerPositions[i].x -= 227;
            centerPositions[i].y -= 153.5f;
        }
    }

    void Start()
    {
        SetCrowdAlpha(0.3f);
        _camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }

    void Update()
    {
        float cameraPositionRatio = 2.0f;
        // The backdrop moves at half the camera's x and y, so it appears further away. A camera at
        // (10, 4) puts it at (5, 2).
        transform.position = new Vector3(_camera.transform.position.x / (cameraPositionRatio), _camera.transform.position.y / cameraPositionRatio, 0);

        if (flashes.Count > 0)
        {
            // Loops backwards so that RemoveAt does not skip the next flash. A flash counts as
            // finished once its animator leaves the CameraFlash state.
            for (int i = flashes.Count - 1; i >= 0; --i)
            {
                if (!flashes[i].GetCurrentAnimatorStateInfo(0).IsName("CameraFlash"))
                {
                    // deactivate flashes which are done with animation
                    flashes[i].gameObject.SetActive(false);
                    flashes.RemoveAt(i);
                }
            }
        }
        if (cheerTimer > 0)
        {
            // Dividing by timeScale turns scaled delta time into roughly real time, so slow motion
            // does not stretch the cheer.
            cheerTimer -= Time.deltaTime / Time.timeScale;

            {
                // Random.Range with ints excludes the upper bound, so flashes land within -20..20
                // and -15..15 units of a randomly chosen anchor.
                Vector2 center = centerPositions[UnityEngine.Random.Range(0, centerPositions.Length)];
                Vector2 position = center + new Vector2(UnityEngine.Random.Range(-20, 21), UnityEngine.Random.Range(-15, 16));

                GameObject go = flashPool.AcquireObject();
                Transform goTransform = go.transform;
                goTransform.position = position;
                goTransform.localScale = Vector3.zero;
                flashes.Add(go.GetComponent<Animator>());
            }
        }
    }

    void OnEnable()
    {
        // Removing a newly created delegate in OnDisable still works, because delegates compare
        // equal when their target and method match.
        BaseScene.GameStateChanged += new BaseScene.GameStateChangedEventHandler(GameStateChanged);
        BaseScene.PlayerScored += new BaseScene.PlayerScoredEventHandler(PlayerScored);
    }

    void OnDisable()
    {
        BaseScene.GameStateChanged -= new BaseScene.GameStateChangedEventHandler(GameStateChanged);
        BaseScene.PlayerScored -= new BaseScene.PlayerScoredEventHandler(PlayerScored);
    }

    public Vector3 GetScreenPosition()
    {
        return screenPlaceHolder.transform.position;
    }

    private void PlayerScored(int player, int score, bool playerWon)
    {
        // The arguments are not used. Any score restarts the full cheer.
        cheerTimer = cheerDuration;
        SetCrowdAlpha(1.0f);
    }

    private void SetCrowdAlpha(float newAlpha)
    {
        crowdOpacity.SetOpacity(newAlpha);
    }
    private void GameStateChanged(GameStateEvent gameStateEvent)
    {
        switch (gameStateEvent)
        {
            case GameStateEvent.RoundStarted:
                // RoundStarted is the only event handled. It cuts off any cheer and restores the
                // dim crowd set in Start.
                cheerTimer = 0f;
                SetCrowdAlpha(0.3f);
                break;

            case GameStateEvent.RoundEnded:

                break;

            case GameStateEvent.GameStarted:

                break;

            case GameStateEvent.GameEnded:

                break;
        }
    }
}
