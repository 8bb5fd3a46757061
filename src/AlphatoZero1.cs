/*
 * Repeatedly fades the mesh material's _TintColor alpha from 1 toward 0 and restarts at 1, leaving
 * its RGB channels unchanged.
 */
using System;
using UnityEngine;

public class AlphatoZero1 : MonoBehaviour
{
	private void Awake()
	{
		this.render = base.GetComponent<MeshRenderer>();
	}

	private void OnEnable()
	{
		this.alpha = 1f;
		this.render.material.SetColor("_TintColor", new Color(this.render.material.GetColor("_TintColor").r, this.render.material.GetColor("_TintColor").g, this.render.material.GetColor("_TintColor").b, this.alpha));
	}

	private void Update()
	{
		// If alpha is at or below zero, for example because it was set from outside, the fade
		// stops but that value is still applied every frame.
		if (this.alpha > 0f)
		{
			this.alpha -= Time.deltaTime * this.speed;
			// Alpha jumps back to 1 instead of stopping at 0, so with speed 1 each fade lasts
			// about one second.
			if (this.alpha <= 0f)
			{
				this.alpha = 1f;
			}
		}
		this.ChangeAlpha();
	}

	private void ChangeAlpha()
	{
		this.render.material.SetColor("_TintColor", new Color(this.render.material.GetColor("_TintColor").r, this.render.material.GetColor("_TintColor").g, this.render.material.GetColor("_TintColor").b, this.alpha));
	}

	public float alpha = 1f;

	[Range(0f, 5f)]
	public float speed = 1f;

	private MeshRenderer render;
}
