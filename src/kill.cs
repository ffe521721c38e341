/*
 * Destroys moneda-tagged objects entering the trigger at once; any other object has its root
 * destroyed after 0.3 seconds.
 */
using UnityEngine;

public class kill : MonoBehaviour {
public Transform mainc;

public void OnTriggerEnter (Collider other) {
		if (other.tag=="moneda"){	
	Destroy(other.gameObject);
	}else{
	Destroy(other.transform.root.gameObject,0.3f);
		}
}

}
