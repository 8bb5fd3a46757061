/*
 * Holds a scene object's combat timings, trigger ranges, hp and damage; SceneObjectBase fills in
 * hp and damage on Start.
 */
using UnityEngine;

public class SceneObjectData : MonoBehaviour
{
    public float damageCDTime;//伤害CD
    public float damageDelayTime;//伤害间隔
    public float damageTotalTime;//一轮伤害总时间
    public float triggerEnterDistance;//进入触发范围距离
    public float triggerExitDistance;//退出触发范围距离

    public int hp;
    public int maxHp;
    public int damage;
}
