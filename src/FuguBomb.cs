/*
 * A harmful object that circles its starting local position after a delay set by Build. Build
 * records the radius, speed and delay, turns the object 180° about y, takes the current local
 * position as the center, then waits before Update starts moving it. On contact with a player who
 * is not invincible, it spawns an explosion effect before the base trigger handling.
 */
using System.Collections;
using UnityEngine;

public class FuguBomb : SceneHarmfulObject
{
    [SerializeField]
    private float radius;
    [SerializeField]
    private float speed;
    [SerializeField]
    private float delayTime;

    [SerializeField]
    private float tempAngle;

    private Vector3 posNew;

    private Vector3 center = new Vector3();

    private bool isStart;

    #region Event
    public IEnumerator Build(float _radius, float _speed, float _delayTime)
    {
        radius = _radius;
        speed = _speed;
        delayTime = _delayTime;
        transform.localEulerAngles = Vector3.up * 180;

        // The center is taken before the wait, so the first moving frame puts the bomb at angle
        // zero, one radius along x from where it was placed.
        center = transform.localPosition;

        yield return new WaitForSeconds(delayTime);

        isStart = true;
    }
    
    private void Update()
    {
        if(!isStart)
        {
            return;
        }
        
        // speed is in degrees per second and 57.29578 is degrees per radian, so a speed of 90
        // takes 4 s per full circle.
        tempAngle += speed / 57.29578f * Time.deltaTime;
        posNew.x = center.x + Mathf.Cos(tempAngle) * radius;
        posNew.y = center.y + Mathf.Sin(tempAngle) * radius;
        posNew.z = transform.localPosition.z;
        transform.localPosition = posNew;
    }
    #endregion

    #region Override
    protected override void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag.Equals("Player"))
        {
            if (!PlayerController.curPlayer.invincible)
            {
                var go = LevelManager.Instance.enemySpawnPool.Spawn("Effect_Explosion");
                go.position = transform.position;
            }
        }

        base.OnTriggerEnter(collider);
    }
    #endregion
}
