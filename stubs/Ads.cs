// Stand-in for the phone's ads service: a banner component on the main camera; noads turns it off.
using UnityEngine;

public class Ads : MonoBehaviour
{
	public bool banner = true;

	public void noads()
	{
		banner = false;
	}
}
