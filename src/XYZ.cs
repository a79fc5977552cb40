/*
 * Shows one lock step: New shows a white "<" for 0 and ">" otherwise, and Right shows a gray "+".
 */
using UnityEngine;

[System.Serializable]
public class XYZ : MonoBehaviour 
{
	public int newInt;
	
	public void Start () 
	{
	}
	public void Update () 
	{
		
	}
	public void New(){
		guiText.color = Color.white;
		if(newInt == 0)guiText.text = "<";
		else guiText.text = ">";
	}
	public void Right(){
		guiText.color = Color.gray;
		guiText.text = "+";
	}
}
