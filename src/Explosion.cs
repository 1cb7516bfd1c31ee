/*
 * Sends a piece inward from the edge it was spawned on, then four seconds later replaces it with
 * amount dots scattered around its position.
 */
using System;
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public GameObject dots;

	/// <summary>
	/// Static, so this one value sets the dot count for every Explosion.
	/// </summary>
	public static int amount = 10;

	private float gox;

	private float goy;

	private void Start()
	{
		// Exact float equality matches the edge coordinates Gamemanager spawns at: left here,
		// right 10.4, top 5.54; anything else, including the bottom edge, takes the upward branch.
		if (transform.position.x == -7.46f) {
			this.gox = UnityEngine.Random.Range (0.5f, 1.3f) * 30f;
			// The cross-axis push aims toward the middle: above 0 it goes down, otherwise up.
			if (transform.position.y > 0f) {
				this.goy = UnityEngine.Random.Range (-2.2f, 0f) * 30f;
			} else {
				this.goy = UnityEngine.Random.Range (0.1f, 2.1f) * 30f;
			}
			base.gameObject.GetComponent<Rigidbody> ().AddForce (new Vector3 (this.gox, this.goy));
		} else if (transform.position.x == 10.4f) {
			this.gox = UnityEngine.Random.Range (-0.5f, -1.3f) * 30f;
			if (transform.position.y > 0f) {
				this.goy = UnityEngine.Random.Range (-2.2f, 0f) * 30f;
			} else {
				this.goy = UnityEngine.Random.Range (0.1f, 2.1f) * 30f;
			}
			base.gameObject.GetComponent<Rigidbody> ().AddForce (new Vector3 (this.gox, this.goy));
		} else if (transform.position.y == 5.54f) {
			this.goy = UnityEngine.Random.Range (-0.5f, -1.3f) * 30f;
			if (transform.position.x > 0f) {
				this.gox = UnityEngine.Random.Range (-2.2f, 0f) * 30f;
			} else {
				this.gox = UnityEngine.Random.Range (0.1f, 2.1f) * 30f;
			}
			base.gameObject.GetComponent<Rigidbody> ().AddForce (new Vector3 (this.gox, this.goy));
		} else {
			this.goy = UnityEngine.Random.Range (0.5f, 1.3f) * 30f;
			if (transform.position.x > 0f) {
				this.gox = UnityEngine.Random.Range (-2.2f, 0f) * 30f;
			} else {
				this.gox = UnityEngine.Random.Range (0.1f, 2.1f) * 30f;
			}
			base.gameObject.GetComponent<Rigidbody> ().AddForce (new Vector3 (this.gox, this.goy));
		}
	}

	private void Update()
	{
		// A new call is queued every frame; the first fires four seconds after the first frame,
		// and Explode's CancelInvoke drops the rest.
		Invoke("Explode", 4f);
	}

	private void Explode()
	{
		for (int i = 0; i < Explosion.amount; i++) {
			// Each dot lands within about 0.2 of the centre on both axes.
			float offsetX = UnityEngine.Random.Range (-0.2f, 0.21f);
			float offsetY = UnityEngine.Random.Range (-0.2f, 0.21f);
			UnityEngine.Object.Instantiate (this.dots, new Vector3 (transform.position.x + offsetX, transform.position.y + offsetY), Quaternion.identity);
		}
		UnityEngine.Object.Destroy(this.gameObject);
		CancelInvoke();
	}
}
