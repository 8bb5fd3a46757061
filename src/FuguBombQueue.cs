/*
 * Builds a set of fugu bombs from string properties: count, radius, speed and per-bomb delay step.
 */
using UnityEngine;
using System.Globalization;

public class FuguBombQueue : SceneObjectScriptableBase
{
    #region Override
    public override void Build(params string[] properties)
    {
        int bombCount = int.Parse(properties[0]);
        for(int i=0;i<bombCount;i++)
        {
            GameObject fuguBomb = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("New/SceneObject/FuguBomb"));
            // Delays are i times the step, so with a step of 0.5 the bombs start at 0, 0.5 and 1
            // s; each coroutine runs on this queue, not on the bomb.
            StartCoroutine(fuguBomb.GetComponent<FuguBomb>().Build(float.Parse(properties[1], CultureInfo.InvariantCulture), float.Parse(properties[2], CultureInfo.InvariantCulture), i * float.Parse(properties[3], CultureInfo.InvariantCulture)));
        }
    }
    #endregion
}
