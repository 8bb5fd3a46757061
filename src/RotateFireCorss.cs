/*
 * Configures a rotating fire cross. Build activates the first properties[0] entries of fires and
 * leaves the rest as they were. It also sets the rotation tween's duration from properties[1],
 * which must parse as an integer.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateFireCorss : SceneObjectScriptableBase
{
    [SerializeField] private List<GameObject> fires;

    [SerializeField] private TweenRotation tr;

    public override void Build(params string[] properties)
    {
        int count = int.Parse(properties[0]);
        for (int i = 0; i < count; i++)
        {
            if (i < count)
            {
                fires[i].gameObject.SetActive(true);
            }
        }

        tr.duration = int.Parse(properties[1]);
    }
}
