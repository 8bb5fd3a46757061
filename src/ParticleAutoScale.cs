/*
 * Keeps each listed object's scale proportional to this object's scale, or to its parent's when
 * needParentScale is set, using the scales captured in Start as the base.
 */
using UnityEngine;

public class ParticleAutoScale : MonoBehaviour
{
    public GameObject[] par;
    private Vector3[] parScale;
    public bool needParentScale;

    private void Start()
    {
        parScale = new Vector3[par.Length];

        for (var i = 0; i < par.Length; i++) parScale[i] = par[i].transform.localScale;
    }

    private void Update()
    {
        // Scales multiply per axis: a captured (1,2,1) under a scale of 0.5 on every axis becomes
        // (0.5,1,0.5); the needParentScale branch requires this object to have a parent.
        if (par.Length != 0)
            for (var i = 0; i < par.Length; i++)
                if (needParentScale)
                    par[i].transform.localScale = new Vector3(
                        transform.parent.localScale.x * parScale[i].x,
                        transform.parent.localScale.y * parScale[i].y,
                        transform.parent.localScale.z * parScale[i].z);
                else
                    par[i].transform.localScale = new Vector3(
                        transform.localScale.x * parScale[i].x,
                        transform.localScale.y * parScale[i].y,
                        transform.localScale.z * parScale[i].z);
    }
}
