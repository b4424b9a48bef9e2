using UnityEngine;

/// <summary>
/// Cycles the sprites of frames on this object's SpriteRenderer at framesPerSecond, looping.
/// Pause holds the current frame; ChangeFrameTo shows a frame at once and goes on from there.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SimpleFrameAnimation : MonoBehaviour
{
	public Sprite[] frames;
	public float framesPerSecond = 12f;

	int _currentFrame;
	float _frameTimer;
	bool _paused;
	SpriteRenderer _renderer;

	void Awake()
	{
		_renderer = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if (_paused || frames == null || frames.Length == 0 || framesPerSecond <= 0f)
			return;

		_frameTimer += Time.deltaTime;
		float frameTime = 1f / framesPerSecond;
		while (_frameTimer >= frameTime)
		{
			_frameTimer -= frameTime;
			_currentFrame = (_currentFrame + 1) % frames.Length;
		}
		ShowFrame();
	}

	public void Pause()
	{
		_paused = true;
	}

	public void UnPause()
	{
		_paused = false;
	}

	/// <summary>
	/// Shows the given frame (wrapped into the frame count) and restarts its display time.
	/// </summary>
	public void ChangeFrameTo(int frame)
	{
		if (frames == null || frames.Length == 0)
			return;
		_currentFrame = ((frame % frames.Length) + frames.Length) % frames.Length;
		_frameTimer = 0f;
		ShowFrame();
	}

	void ShowFrame()
	{
		if (_renderer == null)
			_renderer = GetComponent<SpriteRenderer>();
		if (_renderer != null)
			_renderer.sprite = frames[_currentFrame];
	}
}
