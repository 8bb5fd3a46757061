/*
 * Sweep effect. It sets the pos, from and to references from an offset and an alignment, and sets
 * height to the given height plus 20.
 */
using UnityEngine;

public class UIRefreshEffect : GameCtrlBase
{
	public static GameObject ShowUIRefreshEffect(GameObject parent, Vector3 _pos, UIRefreshEffect.Alignment _alignment, int _height)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("Effects/Effect_UIRefresh"));
		go.name = "UIRefreshEffect";
		UIRefreshEffect effect = go.GetComponent<UIRefreshEffect>();
		effect.pos = _pos;
		effect.alignment = _alignment;
		effect.height = _height;
		effect.Init();
		return go;
	}

	protected override void Init()
	{
		// With pos (100,0,0), Left runs from 0 to (-200,0,0), Middle from (100,0,0) to (-100,0,0),
		// and Right from (200,0,0) to 0. Each sweep covers twice pos.
		switch (this.alignment)
		{
		case UIRefreshEffect.Alignment.Left:
			this["pos"].Set(Vector3.zero);
			this["from"].Set(Vector3.zero);
			this["to"].Set(-this.pos * 2f);
			break;
		case UIRefreshEffect.Alignment.Middle:
			this["pos"].Set(this.pos);
			this["from"].Set(this.pos);
			this["to"].Set(-this.pos);
			break;
		case UIRefreshEffect.Alignment.Right:
			this["pos"].Set(this.pos * 2f);
			this["from"].Set(this.pos * 2f);
			this["to"].Set(Vector3.zero);
			break;
		}
		this["height"].Set(this.height + 20);
		base.Init();
	}

	private Vector3 pos;

	private UIRefreshEffect.Alignment alignment;

	private int height;

	public enum Alignment
	{
		Left,
		Middle,
		Right
	}
}
