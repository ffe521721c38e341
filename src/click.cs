/*
 * On mouse release, while principal.monedas is above zero, calls mon_menos on mainc's principal
 * component and spawns coin here with the prefab's rotation.
 */
using UnityEngine;

public class click : MonoBehaviour {
		public Transform mainc;
	
	public GameObject coin;
public void OnMouseUp () {

		if (principal.monedas>0){
		principal principalClass = (principal) mainc.GetComponent(typeof(principal));		
		principalClass.mon_menos();
		Instantiate(coin, transform.position, coin.transform.rotation);
		}
		
}
}
