/*
 * Sphere that moves along dir at 6 units per second each physics step. When a raycast up to 1.2
 * units ahead hits a Wall or Terrain object in layerMask, it reflects dir about the hit normal.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss9Skill3 : MonoBehaviour
{
    public LayerMask layerMask;

    Vector3 origin;
    RaycastHit castHit;
    float moveSpeed = 6.0f;
    float distance = 1.2f;
    List<float> dirList = new List<float> { -1, -0.5f, 0.5f, 1 };
    Vector3 dir;  //技能3反射后的向量

    public void OnEnable()
    {
        // Each activation picks one of four starting directions, all with y = 1, for example
        // (-0.5, 1), up and to the left. dir is not normalized until the first bounce, so the
        // starting speed varies with the pick.
        dir = new Vector3(dirList[Random.Range(0, dirList.Count)], 1);
    }

    private void FixedUpdate()
    {
        transform.Translate(dir * Time.deltaTime * moveSpeed, Space.World);
        if (Physics.Raycast(transform.position, dir, out castHit, distance, layerMask.value))
        {
            TouchWallOrTerrain(castHit.collider.gameObject);
        }
    }

    /// <summary>
    /// 碰到墙壁或者地面
    /// </summary>
    void TouchWallOrTerrain(GameObject gameObject)
    {
        //碰到墙壁或者地面
        if (gameObject.tag.Equals("Wall") || gameObject.tag.Equals("Terrain"))
        {
            ChangeDirection();
        }
    }

    /// <summary>
    /// 正常不会碰到地面
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Wall") || collider.tag.Equals("Terrain"))
        {
            ChangeDirection();
        }
    }

    void ChangeDirection()
    {
        dir = Vector3.Reflect((castHit.point - transform.position).normalized, castHit.normal);
    }
}
