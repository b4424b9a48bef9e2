/*
 * Drives an in-arena video screen and an instant replay. Each call to OnPreRender alternates two
 * rendered frames. While live, every other frame renders into bufferRtx1 and moves the record
 * camera so one more snapshot lands in a 15 by 20 grid on recordTexture. That texture is shown on
 * a quad placed far below the scene. StartPlayback turns the screen camera around and steps it
 * across that quad's grid cells at the same alternating rate. It starts from the oldest frame and
 * stops after all recorded frames. Ending playback through ViewWholeScene or FollowTransform
 * clears the recording so a new one begins.
 */
using UnityEngine;

public class BgScreen : MonoBehaviour
{
    public Camera screenCamera;
    public Camera recordCamera;
    public Transform bgScreenQuad;
    public float closeUpCameraSize;
    public float farAwayCameraSize;
    public float replayCameraSize;
    public RenderTexture bufferRtx1;
    public RenderTexture bufferRtx2;
    public RenderTexture recordTexture;

    const int _bgScreenWidth = 118;
    const int _bgScreenHeight = 50;
    const int _recordingWidth = 15;
    const int _recordingHeight = 20;

    Transform _cameraTransform;

    Transform _recordCameraTransform;
    Transform _transformToFollow;
    bool _following;
    bool _playback;
    int _playbackHead;
    int _recordedFramesPlayed;
    bool _recordingAlreadyViewed;
    int _recordingHead;
    bool _recordingFull;
    int _recordedFrameCount;
    bool _previousFrameSkipped;

    GameObject _recordQuad;
    public Material recordScreenMaterial;
    Material _recordQuadMaterial;
    Texture2D _recordQuadTexture2D;

    Vector3 _recordQuadPos;
    Vector3 _recordQuadLowerRight;
    GameObject _canvas;
    public GameObject canvasPrefab;

    void Awake()
    {
        _cameraTransform = transform;
        _recordQuadPos = new Vector3(0, -2000, 0);
        // Center of the grid cell where frame 0 is shown on the far quad. x is 118*14/2 = 826 and
        // y is -2000 - 50*20/2 = -2500. Playback adds half a cell height (25) to reach the center
        // of the row.
        _recordQuadLowerRight = new Vector3(_recordQuadPos.x + _bgScreenWidth * (_recordingWidth - 1) / 2, _recordQuadPos.y - _bgScreenHeight * _recordingHeight / 2, 0);
        _recordQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
        // One cell per frame: 118*15 by 50*20, so 1770 by 1000 units. The quad is rotated half a
        // turn so the playback camera, which is also turned round, sees it the right way.
        _recordQuad.transform.localScale = new Vector3(_bgScreenWidth * _recordingWidth, _bgScreenHeight * _recordingHeight, 1);
        _recordQuad.transform.position = _recordQuadPos;
        _recordQuad.transform.eulerAngles = new Vector3(0, 180, 0);

        _recordQuad.GetComponent<Renderer>().sharedMaterial = recordScreenMaterial;
        _recordQuadMaterial = _recordQuad.GetComponent<Renderer>().sharedMaterial;
        _recordQuadMaterial.SetTexture("_MainTex", recordTexture);

        recordCamera.targetTexture = recordTexture;
        // An orthographic size of half of 1000 makes the record camera's view as tall as the whole
        // grid.
        recordCamera.orthographicSize = _bgScreenHeight * _recordingHeight / 2f;
        _recordCameraTransform = recordCamera.transform;
    }

    void Start()
    {
        GetCanvas();
        ViewWholeScene();
    }
	

	void OnPreRender()
    {
        // While paused, neither recording nor playback advances.
        if (Time.timeScale == 0) return;

        if (_following)
        {
            // Unity treats a destroyed Transform as null, so losing the target falls back to the
            // whole-scene view.
            if (_transformToFollow == null)
            {
                _following = false;
                ViewWholeScene();
            }
            else
            {
                _cameraTransform.position = new Vector3(_transformToFollow.position.x, _transformToFollow.position.y, _cameraTransform.position.z);
            }
        }

        if (_playback)
        {
            // The one _previousFrameSkipped flag sets the pace in both modes. Playback advances on
            // alternate frames, matching the rate frames were recorded at.
            if (_previousFrameSkipped)
            {
                PlayRecordedFrame();
                _previousFrameSkipped = false;
            }
            else
            {
                _previousFrameSkipped = true;
            }
        }
        else
        {
            if (_previousFrameSkipped)
            {
                // On recording frames the screen camera targets bufferRtx1. On the frames between,
                // it targets bufferRtx2.
                screenCamera.targetTexture = bufferRtx1;

                RecordFrame();
                _previousFrameSkipped = false;
            }
            else
            {
                screenCamera.targetTexture = bufferRtx2;
                _previousFrameSkipped = true;
            }
        }
    }

    public void FollowTransform(Transform t)
    {
        _transformToFollow = t;
        screenCamera.orthographicSize = closeUpCameraSize;
        _following = true;
        StopPlayback();
    }

    public void ViewWholeScene()
    {
        screenCamera.orthographicSize = farAwayCameraSize;
        _cameraTransform.position = new Vector3(0, 0, _cameraTransform.position.z);
        _following = false;
        StopPlayback();
    }

    public void StartPlayback()
    {
        if (!GetCanvas().activeSelf)
        {
            GetCanvas().SetActive(true);
        }
        _playback = true;
        _recordedFramesPlayed = 0;
        _recordingAlreadyViewed = true;
        _following = false;
        // Faces the camera the other way and puts it at z = 10 so it looks at the rotated record
        // quad. StopPlayback undoes both.
        _cameraTransform.eulerAngles = new Vector3(0, 180, 0);
        _cameraTransform.position = new Vector3(_cameraTransform.position.x, _cameraTransform.position.y, 10);

        screenCamera.targetTexture = bufferRtx1;

        if (!_recordingFull)
        {
            _playbackHead = 0;
        }
        else
        {
            // When the grid has wrapped, the write head points at the oldest frame (the next one to
            // be overwritten), so playback starts there.
            _playbackHead = _recordingHead;
        }

        screenCamera.orthographicSize = replayCameraSize;
    }

    public bool CanShowRecording()
    {
        if (!_recordingAlreadyViewed) return true;
        return false;
    }

    public float GetRecordingDuration()
    {
        int frameRate = Application.targetFrameRate <= 0 ? 60 : Application.targetFrameRate;
        // Frames are recorded every other frame, so at 60 fps that is 30 per second. A full grid
        // of 300 frames gives 300 / 30 = 10.
        return _recordedFrameCount / (frameRate / 2);
    }

    void StopPlayback()
    {
        // The reset happens only when leaving playback. Calling ViewWholeScene or FollowTransform
        // during recording keeps the frames collected so far.
        if (_playback)
        {
            _playback = false;

            _recordedFrameCount = 0;
            _recordingHead = 0;
            _recordingFull = false;
            _recordingAlreadyViewed = false;
            _cameraTransform.eulerAngles = new Vector3(0, 0, 0);
            _cameraTransform.position = new Vector3(_cameraTransform.position.x, _cameraTransform.position.y, -10);
        }
    }

    void PlayRecordedFrame()
    {
        // Frame index to grid cell, row by row: frame 17 is column 2, row 1, so the camera moves
        // to (826 - 236, -2500 + 50 + 25).
        int frameX = _playbackHead % _recordingWidth;
        int frameY = _playbackHead / _recordingWidth;

        float x = _recordQuadLowerRight.x - frameX * _bgScreenWidth;
        float y = _recordQuadLowerRight.y + frameY * _bgScreenHeight + 25;

        _cameraTransform.position = new Vector3(x, y, _cameraTransform.position.z);
        _playbackHead++;
        _recordedFramesPlayed++;

        if (_playbackHead >= _recordingWidth * _recordingHeight)
            _playbackHead = 0;

        // Playback stops after as many frames as were recorded, even though the head wraps past
        // the last cell.
        if (_recordedFramesPlayed >= _recordedFrameCount)
        {
            ViewWholeScene();
        }
    }

    void RecordFrame()
    {
        int frameX = _recordingHead % _recordingWidth;
        int frameY = _recordingHead / _recordingWidth;

        SetRecordCameraPosition(frameX, frameY);
        _recordingHead++;

        // After 300 frames the write head wraps and starts overwriting the oldest cells.
        // _recordedFrameCount stays capped at 300.
        if (_recordingHead >= _recordingWidth * _recordingHeight)
        {
            _recordingHead = 0;
            _recordingFull = true;
        }

        if (_recordedFrameCount < _recordingWidth * _recordingHeight)
            _recordedFrameCount++;
    }

    void SetRecordCameraPosition(int frameX, int frameY)
    {
        // Shifts the record camera one cell width or row height per frame index, so the screen
        // quad's image lands in cell (frameX, frameY) of recordTexture.
        float x = bgScreenQuad.position.x + recordCamera.pixelRect.width / 2 - frameX * _bgScreenWidth - _bgScreenWidth / 2;
        float y = bgScreenQuad.position.y + recordCamera.pixelRect.height / 2 - frameY * _bgScreenHeight - 25;
        _recordCameraTransform.position = new Vector3(x, y, _recordCameraTransform.position.z);
    }

    GameObject GetCanvas()
    {
        // The canvas is rebuilt when it is missing or has lost its parent. It is placed on
        // ArenaBackground's screen placeholder and scaled to the 118 by 50 screen size.
        if (_canvas == null || _canvas.transform.parent == null)
        {
            if (_canvas != null)
            {
                Destroy(_canvas.gameObject);
                _canvas = null;
            }
            _canvas = Instantiate(canvasPrefab);

            ArenaBackground bg = FindObjectOfType<ArenaBackground>();

            _canvas.transform.SetParent(bg.screenPlaceHolder.transform.parent);
            _canvas.transform.position = bg.GetScreenPosition();
            _canvas.transform.localScale = new Vector3(_bgScreenWidth, _bgScreenHeight, 1);
        }
        return _canvas;
    }
}
