/*
 * Build stores a material pair and a callback. OnFinished spawns the selected-material effect
 * under the UI root at this object's local position, then passes the pair to the callback if one
 * is set.
 */
using System;
using UnityEngine;

public class UISelectMaterialEffect : MonoBehaviour
{
	public void Build(StMaterial _stMaterial, DyMaterial _dyMaterial, Action<StMaterial, DyMaterial> _onFinished)
	{
		this.stMaterial = _stMaterial;
		this.dyMaterial = _dyMaterial;
		this.onFinished = _onFinished;
	}

	public void OnFinished()
	{
		NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("New/Effect/UI/Effect_SelectedMaterial")).transform.localPosition = base.transform.localPosition;
		if (this.onFinished != null)
		{
			this.onFinished(this.stMaterial, this.dyMaterial);
		}
	}

	private StMaterial stMaterial;

	private DyMaterial dyMaterial;

	private Action<StMaterial, DyMaterial> onFinished;
}
