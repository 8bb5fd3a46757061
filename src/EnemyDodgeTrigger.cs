/*
 * Makes an enemy jump away from bullets: a bullet-tagged collider entering this trigger fires the
 * jump animation and an upward impulse, then blocks dodges for 3 seconds.
 */
using UnityEngine;

public class EnemyDodgeTrigger : MonoBehaviour
{
    [SerializeField]
    private EnemyControll enemyControll;

    [SerializeField]
    private float jumpCd;
    [SerializeField]
    private float jumpForce;

    void Update()
    {
        if (jumpCd > 0)
        {
            jumpCd -= Time.deltaTime;
            // Clamped to exactly 0 because OnTriggerEnter only acts at 0; a non-zero serialized
            // start value delays the first dodge.
            if (jumpCd <= 0)
            {
                jumpCd = 0;
            }
        }
    }
    void OnTriggerEnter(Collider collider)
    {
        if (jumpCd != 0)
        {
            return;
        }
        if (collider.tag.Equals("Bullet"))
        {
            
            jumpCd = 3f;
            enemyControll.MAnimator.SetTrigger(enemyControll.ani_Jump);
            enemyControll.MRigidbody.velocity = Vector3.zero;
            enemyControll.MRigidbody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }
}
