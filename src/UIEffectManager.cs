/*
 * Static entry point that forwards purchase-success effect requests to UIPurchaseEffect.
 */
using UnityEngine;

public class UIEffectManager : MonoBehaviour
{
	public static void ShowPurchaseSuccessEffect(UIPurchaseEffect.ItemType itemType, int id)
	{
		UIPurchaseEffect.ShowUIPurchaseEffect(itemType, id);
	}
}
