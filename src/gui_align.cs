/*
 * At start, sets the object's x position from the screen aspect ratio, placing it right when
 * derecha is set and mirrored to the left otherwise.
 */
using UnityEngine;

public class gui_align : MonoBehaviour {
	public bool derecha;
	private float r;
	private float mi_z;
	
	
	public void Start () {
		mi_z = transform.localPosition.z;
		// The 1f makes the division floating-point; 1920×1080 gives 1.778, so x is about ±6.09.
		r = 1f * Screen.width/Screen.height;
		
		if (derecha){
			float x = (r - 0.56f)*5;
			Vector3 p = transform.position;
			p.x = x;
			transform.position = p;		
		}else{		
		float x = -(r - 0.56f)*5;
		Vector3 p = transform.position;
		p.x = x;
		transform.position = p;
		}
	}
	
}
