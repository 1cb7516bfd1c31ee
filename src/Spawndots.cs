/*
 * Launches a piece from the screen edge it was placed on toward the play area, and removes it on
 * touching an object tagged Finish or Player.
 */
using System;
using UnityEngine;

public class Spawndots : MonoBehaviour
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
		// The tests are exact, so only pieces placed at precisely x -7.46 or 10.4, or y 5.54, take
		// the first three branches; all others, such as bottom spawns, get the upward one.
		if (transform.position.x == -7.46f) {
			// Horizontal force is 15 to 39 rightward; the vertical part then points toward y 0:
			// down by 0 to 66 from above, up by 3 to 63 from below.
			this.gox = UnityEngine.Random.Range (0.5f, 1.3f) * 30f;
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
}
