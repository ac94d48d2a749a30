/*
 * Stores the portal's starting local position in Factors.top, which a Portalable entering from
 * above uses as its clipping line.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
	public GameObject nowenter;

	public class Factors
	{
		public byte no = 0;
		public byte pre = 0;
		public byte next = 0;
		public Vector3 top = new Vector3();
		public Vector2 position = new Vector2();
	}
	public Factors facs = new Factors();

	void Start()
	{
		facs.top = this.transform.localPosition;
	}
}
