/*
 * On press, shows q and sends m to mainc in the same frame, passing i only when it is zero or
 * more. It hides q on release or 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class UI_sonido : MonoBehaviour {

	public Transform mainc;
	public Transform q;
	public string m;
	public int i = -1;
	
	public void Start () {
	q.active = false;
	}
	
	public void OnMouseUp () {
	q.active = false;
	}
	
	public System.Collections.IEnumerator OnMouseDown () {
	q.active = true;
	
	if (i<0){
	 mainc.SendMessage(m);}else
	 {
	 mainc.SendMessage(m,i);
	 }
	yield return new WaitForSeconds(0.2f);
	q.active = false;
	}
	
}
