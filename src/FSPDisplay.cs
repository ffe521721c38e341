/*
 * Draws a smoothed frame rate and frame time in the top-left corner on each GUI pass. The text is
 * green at 30 fps or more, yellow from 10 fps and red below that, and fully transparent while
 * Time.deltaTime is zero.
 */
using UnityEngine;

public class FSPDisplay : MonoBehaviour
{
    public float deltaTime = 0.0f;

	public void  Update (){		
		// Moves the average a tenth of the way toward the latest frame time, so a 0.03 s frame
		// turns an average of 0.02 into 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	public void OnGUI (){
	    int w = Screen.width, h = Screen.height;
		GUIStyle style = new GUIStyle();
		
		Rect rect = new Rect(20, 20, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
		
		if (fps >= 10) {			
			style.normal.textColor = new Color (1.0f, 0.92f, 0.016f, 1.0f);
			
			if (fps >= 30) {
				style.normal.textColor = new Color (0f, 1.0f, 0, 1.0f);
			}
			
		} else {
			style.normal.textColor = new Color (1.0f, 0f, 0.0f, 1.0f);
		}
		
		if(Time.deltaTime == 0){
		style.normal.textColor = new Color (0.0f, 0.0f, 0.0f, 0.0f);
		}
		
        string text = string.Format("{0:0.0} fps ({1:0.0} ms)", fps, msec);
        GUI.Label(rect, text, style);
	}		
}
