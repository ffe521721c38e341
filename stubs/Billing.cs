// Stand-in for the phone's billing service (in-app purchases), a component on the main camera.
// It reports the store available and answers every purchase unpaid; only a test sets pagado.
using UnityEngine;

public class Billing : MonoBehaviour
{
	public string[] productos;
	public bool pagado;

	public void Start()
	{
		SendMessage("activatienda");
	}

	/// <summary>A buy button's purchase of productos[i].</summary>
	public void comprar(int i)
	{
		if (pagado) SendMessage("comprado", productos[i]);
		else SendMessage("mensaje", "Purchase failed\nThe payment was not made");
	}
}
