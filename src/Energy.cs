/*
 * Fades energyMat's alpha in and out with steering: Update eases it toward newColor.a at rate 5,
 * with the target at 1 while MotorScript.h is negative and 0 otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class Energy : MonoBehaviour
{
    public Transform left;
    public Transform right;
	private int sWidth;
	private int sHeight;
    public Material energyMat;
	
	public float n;
	public Color energyColor;
	public Color newColor;
	
	public float leftColor;

	public virtual void Start()
    {
		sWidth = Screen.width;
		sHeight = Screen.height;
		// Width over height, for example about 1.78 on a 1920 by 1080 screen.
		n = (float)sWidth/sHeight;
        left = transform.Find("Left");
        right = transform.Find("Right");
    }
    public virtual void Update()
    {
		float tempA = Mathf.Lerp(energyMat.color.a, newColor.a, Time.deltaTime*5);
		Color tempC = energyMat.color;
		tempC.a = tempA;
		energyMat.color = tempC;
        // The target is set after the easing step, so it takes effect on the next frame.
        if (MotorScript.h < 0)
			newColor.a = 1;
		else
			newColor.a = 0;
	}
}
