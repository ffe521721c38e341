/*
 * Ignores untagged objects entering the trigger. A moneda plays sonidos[0] and calls mon_mas; any
 * other tag must be integer text, which is passed to estock while sonidos[1] plays. Both cases
 * then start principal's daleslot coroutine.
 */
using UnityEngine;

public class kill_slot : MonoBehaviour {
public AudioClip[] sonidos;
public Transform mainc;

public void OnTriggerEnter (Collider other) {
		if (other.tag!="Untagged"){
		if (other.tag=="moneda"){
		audio.clip = sonidos[0];
		audio.Play ();
		
		principal principalClass = (principal) mainc.GetComponent(typeof(principal));
		principalClass.mon_mas();
		

		Destroy(other.transform.gameObject,0.3f);
		}else{
		audio.clip = sonidos[1];
		audio.Play ();
		int num = int.Parse(other.tag);
		
		principal principalClass = (principal) mainc.GetComponent(typeof(principal));
		principalClass.estock(num);
		
		Destroy(other.transform.root.gameObject,0.3f);
		}
		// StartCoroutine runs on this component, so the coroutine is tied to this object.
		StartCoroutine(((principal) mainc.GetComponent(typeof(principal))).daleslot());
		}
}

}
