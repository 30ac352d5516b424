/*
 * Scrolls a UITexture sideways by offsetting its UV rect by elapsed time times speed.
 */
using UnityEngine;

public class TexUVFlow : MonoBehaviour {

	public float speed = 1;

	UITexture texture;
	void Start () {
		texture = this.GetComponent<UITexture>();
	}
	
	void Update () {

		texture.uvRect = new Rect(Time.time * speed, 0, 4.12f, 1);
	}
}
