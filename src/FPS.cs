/*
 * Shows the average frames per second in a GUIText every updateInterval, measured in unscaled
 * time.
 */
using System;
using UnityEngine;

[Serializable]
public class FPS : MonoBehaviour
{
    public float updateInterval; 
	private float accum;
	private int frames;
	private float timeleft;

    public FPS() => updateInterval = 0.5f;
    public virtual void Start()
	{
        if(!guiText)
		{
        	print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}

    public virtual void Update()
	{
		if (Time.deltaTime == 0) return;
		// deltaTime divided by timeScale gives real frame time; the 0.001 keeps the divisor
		// nonzero.
		timeleft -= Time.deltaTime / (0.001f + Time.timeScale);
        // Adds the instantaneous rate: frames of 0.02 real seconds add 50 each.
        accum += Time.timeScale / Time.deltaTime;
		++frames;

        if(timeleft <= 0)
		{
            guiText.text = (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
        }
    }
}
