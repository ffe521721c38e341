/*
 * Waits half a second after starting, then loads the scene named cp8.
 */
using UnityEngine;
using System.Collections;

public class loading : MonoBehaviour {

public IEnumerator Start () {	
yield return new WaitForSeconds(0.5f);		
Application.LoadLevel("cp8");
	}
	}
