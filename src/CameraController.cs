/*
 * Wraps a Unity physics raycast into a small result object and supplies combat arithmetic for
 * damage, hit chance and random hit rolls. HitBox copies the hit's normal, transform, point and
 * distance, plus the hit object's tag and its layer name. GeneralFunction's static methods share
 * no state and can be called in any order.
 */
using System;
using UnityEngine;

/// <summary>
/// 射线命中的物体
/// </summary>
public class HitBox
{
    public Vector3 normal; //命中点法线
    public Transform value; //射线命中的物体
    public Vector3 point; //命中点坐标
    public float distance; //距离
    public string tag; //Tag
    public string layer; //Layer
    
    public HitBox(Vector3 normal,Transform value,Vector3 point,float distance,string tag,string layer)
    {
        this.normal = normal;
        this.value = value;
        this.point = point;
        this.distance = distance;
        this.tag = tag;
        this.layer = layer;
    }
}

public class GeneralFunction
{
    #region 方法封射线
    /// <summary>
    /// 射线封装
    /// </summary>
    /// <param name="origin">射线发射点</param>
    /// <param name="direction">射线方向</param>
    /// <param name="distance">射线长度</param>
    /// <param name="mask">射线Mask</param>
    /// <param name="color">射线颜色</param>
    public static HitBox DrawDebugRay(Vector3 origin,Vector3 direction,float distance,LayerMask mask,bool debug,Color color)
    {
        // Stays null when the ray hits nothing, so callers must check for null before reading
        // fields.
        HitBox temp = null;
        if (debug)
        {
            // The line is drawn at full ray length whether or not something is hit.
            Debug.DrawLine(origin,origin + (direction * distance),color);
        }
        if(Physics.Raycast(origin,direction,out RaycastHit hit,distance,mask))
        {
            temp = new HitBox(hit.normal,hit.transform,hit.point,hit.distance,hit.transform.tag, LayerMask.LayerToName(hit.collider.gameObject.layer));
        }   
        return temp;
    }
    #endregion

    #region 方法
    //获取真实伤害
    public static int GetRealAttack(float attack, float def)
    {
        // Defense works as a percentage: attack 200 with def 25 gives (int)(200 * 0.75) = 150. Def
        // of 100 or more gives 0 or less, which is raised to the floor of 1.
        var realAttack = (int) (attack * (1 - def/100));
        if (realAttack <= 0) realAttack = 1;
        return realAttack;
    }
    
    //获取真实命中率
    public static int GetRealAccuracy(int accuracy, int dodge)
    {
        // Accuracy 30 against dodge 50 gives 80. The result is clamped to 0..100.
        var realAccuracy = accuracy + 100 - dodge;
        if (realAccuracy > 100) realAccuracy = 100;
        if (realAccuracy < 0) realAccuracy = 0;
        return realAccuracy;
    }

    //通过传入的dodge闪避值判断是否命中
    public static bool CheckHit(float dodge)
    {
        // With int arguments the upper bound is excluded, so the roll is 1..100. Dodge 30 hits on
        // rolls 31..100, a 70% chance.
        return UnityEngine.Random.Range(1, 101) > dodge;
    }
    #endregion
}
