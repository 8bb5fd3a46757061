/*
 * Bullet that turns to face its direction, starts from a small random vertical offset, plays its
 * sound, and calls Destory when it touches an Enemy, Wall or Target.
 */
using UnityEngine;
using System;
using PathologicalGames;

public class Bullet3 : BulletBase
{
    public override void Initialize(float angle, string explosionName)
    {
        base.Initialize(angle, explosionName);
        RotateByDirection();
        // Offsets the start by up to 0.05 units up or down, so rapid shots fan out slightly.
        transform.localPosition = Vector3.up * UnityEngine.Random.Range(-0.05f, 0.05f);
        GameAudioManager.PlayBGM("attack3");
    }
    protected override void ColliderTakeDamage(Collider collider)
    {
        base.ColliderTakeDamage(collider);
        if (collider.gameObject.tag.Equals("Enemy") || collider.gameObject.tag.Equals("Wall") || collider.gameObject.tag.Equals("Target"))
        {
            Destory();
        }
    }
}
