/*
 * Slides a 12800-wide sprite left at speed units per second from -Util.Width and jumps back after
 * 640 units, so at speed 50 the loop repeats every 12.8 s.
 */
using UnityEngine;

public class MaskAni : MonoBehaviour {
	public float speed = 50;

	void Awake() {
		GetComponent<UISprite>().width = 12800;
		this.transform.localPosition = new Vector3(
			-Util.Width,
			this.transform.localPosition.y, 0);
	}

	void Update() {
		float x = this.transform.localPosition.x;
		x -= Time.deltaTime * speed;
		if (x < -Util.Width - 640)
			x = -Util.Width;
		this.transform.localPosition = new Vector3(x, this.transform.localPosition.y, 0);
	}
}
