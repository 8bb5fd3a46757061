using UnityEngine;

public class UVAnim : MonoBehaviour
{
	public int scrollSpeed = 50;

	public int countX = 1;

	public int countY = 1;

	private float offsetX;

	private float offsetY;

	private Renderer render;

	private void Start()
	{
		this.render = base.GetComponent<Renderer>();
	}

	private void Update()
	{
		// frame is the frame index. With scrollSpeed 50, at 2.3 s frame is 115.
		float frame = Mathf.Floor(Time.time * this.scrollSpeed);
		this.offsetX = frame / this.countX;
		// With countX 4, countY 2 and frame 5, offsetX is 1.25 and offsetY is -(5-1)/2/4 = -0.5.
		// That is one row down every countX frames.
		this.offsetY = -(frame - frame % this.countX) / this.countY / this.countX;
		this.render.material.SetTextureOffset("_MainTex", new Vector2(this.offsetX, this.offsetY));
		if (this.offsetX > 100f || this.offsetX < -100f)
		{
			this.offsetX = 0f;
		}
		if (this.offsetY > 100f || this.offsetY < -100f)
		{
			this.offsetY = 0f;
		}
	}
}
