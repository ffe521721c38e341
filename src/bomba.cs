/*
 * Two seconds after starting, spawns the explosion prefab and pushes every rigidbody with a
 * collider within 14 units. It then destroys its own object.
 */
using UnityEngine;
using System.Collections;

public class bomba : MonoBehaviour {
public Transform explosion;
	
public IEnumerator Start (){
		yield return new WaitForSeconds (2);
		Instantiate(explosion, transform.position, transform.rotation);

   float radius     = 14.0f;
   float power      = 500.0f;
   Vector3 explosionPos = transform.position;
   Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
			foreach (Collider hit in colliders) {
			
				if (hit && hit.rigidbody){
				// Force falls off with distance, and the 3.0 upwards modifier lifts bodies as they
				// are pushed.
				hit.rigidbody.AddExplosionForce(power, explosionPos, radius, 3.0f);
				}

		}
		

Destroy(this.gameObject);
 
}

}
