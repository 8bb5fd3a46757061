/*
 * Base for UI panels and effects. A serialized key list maps names to PropertyReference objects,
 * and those are read through the string indexer. Subclasses call Init after setup, which fires
 * extraInit once. Close fires onClose once, plays the back BGM and destroys the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameCtrlBase : MonoBehaviour
{
	public PropertyReference this[string _Key]
	{
		get
		{
			return this.GetPropertyFromList(_Key);
		}
	}

	/// <summary>
	/// Linear search over onSceneItems. With duplicate keys the first entry wins, and a missing key
	/// throws instead of returning null.
	/// </summary>
	private PropertyReference GetPropertyFromList(string key)
	{
		IEnumerable<PropertyReference> matches = from t in this.onSceneItems
		where t.Key == key
		select t.Value;
		if (matches.Count<PropertyReference>() == 0)
		{
			throw new Exception("Dont contain this key : " + key);
		}
		return matches.First<PropertyReference>();
	}

	protected virtual void Init()
	{
		if (this.extraInit != null)
		{
			this.extraInit();
			this.extraInit = null;
		}
	}

	public virtual void Close()
	{
		if (this.onClose != null)
		{
			this.onClose();
			this.onClose = null;
		}
		GameAudioManager.PlayBGM("ui_back");
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// The slide starts 900 units to the right for direction &gt;= 0, since Mathf.Sign(0) is 1, and
	/// to the left for a negative direction. tweenScale and tweenAlpha are used whenever tweenPos
	/// is set.
	/// </summary>
	public virtual void UIBringInAnimation(int direction)
	{
		if (this.tweenPos)
		{
			this.tweenPos.ResetToBeginning();
			this.tweenPos.from = Vector3.right * 900f * Mathf.Sign(direction);
			this.tweenPos.PlayForward();
			if (this.onReopen != null)
			{
				// Clearing first keeps onReopen from piling up on the tween across reopenings.
				this.tweenPos.onFinished.Clear();
				this.tweenPos.AddOnFinished(delegate ()
				{
					this.onReopen();
				});
			}
			this.tweenScale.ResetToBeginning();
			this.tweenScale.PlayForward();
			this.tweenAlpha.ResetToBeginning();
			this.tweenAlpha.PlayForward();
		}
	}

	public List<GameCtrlBase.MyDictionay> onSceneItems = new List<GameCtrlBase.MyDictionay>();

	public Action extraInit;

	public Action onReopen;

	public Action onClose;

	public Action onRelease;

	public TweenPosition tweenPos;

	public TweenScale tweenScale;

	public TweenAlpha tweenAlpha;

	[Serializable]
	public class MyDictionay
	{
		public MyDictionay(string k, PropertyReference v)
		{
			this.Key = k;
			this.Value = v;
		}

		public string Key;

		public PropertyReference Value;
	}
}
