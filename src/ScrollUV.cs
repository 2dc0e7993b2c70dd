using UnityEngine;

public class ScrollUV : MonoBehaviour
{
	// Scrolling background
	public Renderer WF_renderer;
	public float WF_speed = 0.75f;

    // Start is called before the first frame update
    void Start()
	{
		WF_renderer = GetComponent<Renderer>();
	}

    // Update is called once per frame
    void Update()
	{
		// This is a simple looping scrolling effect.
		// We just set the current textureOffset to 'time * speed', 
		// which gets larger over time and loops every unit.
		var offset = Time.time * WF_speed;
		// Reading material gives this renderer its own copy, so other objects sharing it don't
		// scroll. At 0.75, one loop takes about 1.33 s.
		WF_renderer.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
	}
}
