/*
 * Cycles a row of platform bricks so that a group of them is visible and shifts one step forward
 * every time seconds, wrapping at the end of the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class DisappearedBrickQueue : SceneObjectScriptableBase
{
    [SerializeField]
    private int count;
    [SerializeField]
    private float time;
    [SerializeField]
    private int index;
    [SerializeField]
    private List<GameObject> bricks;

    public override void Build(params string[] properties)
    {
        count = int.Parse(properties[0]);
        time = float.Parse(properties[1], CultureInfo.InvariantCulture);
        // Bricks 0 to count-1 start visible, and index points at the first hidden one.
        index = count;
        for (int i = 0; i < bricks.Count; i++)
        {
            NGUITools.AddChild(bricks[i], Resources.Load<GameObject>("New/SceneObject/DisappearedBrick"));
            if (i >= count)
            {
                bricks[i].SetActive(false);
            }
        }
        StartCoroutine(BrickLoopQueue());
    }

    private IEnumerator BrickLoopQueue()
    {
        while (true)
        {
            yield return new WaitForSeconds(time);
            if (index == bricks.Count)
            {
                index = 0;
            }
            bricks[index].SetActive(true);
            if (index < count)
            {
                // Each step shows bricks[index] and hides the brick four places behind it,
                // wrapping from the end: with 8 bricks and count 4, index 4 hides brick 0, and
                // after the wrap index 0 hides bricks[8 - 4], which is brick 4.
                bricks[bricks.Count - (4 - index)].SetActive(false);
            }
            else
            {
                bricks[index - 4].SetActive(false);
            }
            index++;
        }
    }
}
