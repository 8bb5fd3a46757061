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
		// num is the frame index. With scrollSpeed 50, at 2.3 s num is 115.
		float num = Mathf.Floor(Time.time * (float)this.scrollSpeed);
		this.offsetX = num / (float)this.countX;
		// With countX 4, countY 2 and num 5, offsetX is 1.25 and offsetY is -(5-1)/2/4 = -0.5.
		// That is one row down every countX frames.
		this.offsetY = -(num - num % (float)this.countX) / (float)this.countY / (float)this.countX;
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
