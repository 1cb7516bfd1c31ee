/*
 * Gives a piece a random push when it appears, removes it after 10 seconds, and removes it at once
 * on touching an object tagged Finish or Player.
 */
using System;
using UnityEngine;

public class Dots : MonoBehaviour
{
	private float gox;

	private float goy;

	private void OnTriggerEnter(Collider check)
	{
		if (check.tag == "Finish" || check.tag == "Player")
		{
			UnityEngine.Object.Destroy (this.gameObject);
		}
	}

	private void Start()
	{
		this.gox = UnityEngine.Random.Range(-1f, 1f);
		this.goy = UnityEngine.Random.Range(-1f, 1f);
		// Each axis ends up in -30..30; Awake and Start both run this, so a piece gets two
		// independent pushes.
		this.gox *= 30f;
		this.goy *= 30f;
		base.gameObject.GetComponent<Rigidbody>().AddForce (new Vector3 (this.gox, this.goy));
		UnityEngine.Object.Destroy(this.gameObject, 10f);
	}

	private void Awake()
	{
		this.gox = UnityEngine.Random.Range(-1f, 1f);
		this.goy = UnityEngine.Random.Range(-1f, 1f);
		this.gox *= 30f;
		this.goy *= 30f;
		base.gameObject.GetComponent<Rigidbody>().AddForce (new Vector3 (this.gox, this.goy));
		UnityEngine.Object.Destroy(this.gameObject, 10f);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Adds another push without the ×30 scale, so each axis stays within -1..1.
	/// </summary>
	public void Acting()
	{
		this.gox = UnityEngine.Random.Range(-1f, 1f);
		this.goy = UnityEngine.Random.Range(-1f, 1f);
		base.gameObject.GetComponent<Rigidbody>().AddForce (new Vector3 (this.gox, this.goy));
	}
}
