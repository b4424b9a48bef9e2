/*
 * Shows frames per second in a Text label in debug builds only, averaging over real time every
 * measureInterval (0.5 s when unset): 30 frames in 0.5 s shows "Fps 60".
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FpsCounter : MonoBehaviour 
{
	public float measureInterval;

	Text label;

	int frames;
	float accumulatedTime;
	float previousMeasureTime;


	void Awake()
	{
		if (!Debug.isDebugBuild)
		{
			Destroy(gameObject);
		}
	}

    void Start()
    {
        label = GetComponent<Text>();
        previousMeasureTime = Time.realtimeSinceStartup;
		
		if (measureInterval <= 0f)
		{
			measureInterval = 0.5f;
		}
    }
	
	void Update()
	{
		frames ++;
		accumulatedTime += Time.realtimeSinceStartup - previousMeasureTime;
		previousMeasureTime = Time.realtimeSinceStartup;
		
		if (accumulatedTime >= measureInterval)
		{
			int fps = (int)((float)frames / accumulatedTime);
			
			label.text = "Fps " + fps;
			
			accumulatedTime = 0f;
			frames = 0;
		}
	}
}
