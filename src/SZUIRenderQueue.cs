/*
 * Sets the renderer's shared material to renderQueue every frame, in edit mode as well. With
 * runOnlyOnce set, it disables itself after its first pass in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour
{
	public int renderQueue = 3000;

	public bool runOnlyOnce;

	private Renderer render;

	private void Start()
	{
		this.render = base.GetComponent<Renderer>();
		this.Update();
	}

	private void Update()
	{
		if (this.render != null && this.render.sharedMaterial != null)
		{
			this.render.sharedMaterial.renderQueue = this.renderQueue;
		}
		if (this.runOnlyOnce && Application.isPlaying)
		{
			base.enabled = false;
		}
	}
}
