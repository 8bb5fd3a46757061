/*
 * Bullet that turns to face its direction, plays its firing sound, applies the base hit handling,
 * and then calls Destory whenever it touches an Enemy, Wall or Target.
 */
using UnityEngine;
using System;
using PathologicalGames;

public class Bullet1 : BulletBase
{
    public override void Initialize(float angle, string explosionName)
    {
        base.Initialize(angle, explosionName);
        RotateByDirection();
        GameAudioManager.PlayBGM("attack1");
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
