using UnityEngine;

public class offsettex : MonoBehaviour {
	Renderer rend;
	public float scrollSpeed = 0.1f;
	
	// Use this for initialization
	void Start () {
		rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// The offset grows with total time. At 0.1, one full texture repeat scrolls every 10
		// seconds.
		float offset = Time.time * scrollSpeed;
		rend.material.SetTextureOffset("_MainTex", new Vector2(offset, offset));
	}
}
