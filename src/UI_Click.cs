/*
 * On press, shows q and, one frame later, sends message m to mainc, passing i as an argument
 * unless i is negative. It hides q after 0.2 seconds or on release.
 */
using UnityEngine;
using System.Collections;

public class UI_Click : MonoBehaviour {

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
	
	yield return 0;
	
	
	if (i<0){
	 mainc.SendMessage(m);}else
	 {
	 mainc.SendMessage(m,i);
	 }
	yield return new WaitForSeconds(0.2f);
	q.active = false;
	}
	
}
