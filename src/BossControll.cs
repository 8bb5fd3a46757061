/*
 * Each physics step clears the three contact flags, casts a short ray down to find ground and
 * place the shadow object, and casts rays left and right to find walls. Wall distances are written
 * into the BossAIData component on the same GameObject. Start caches the shadow child and half the
 * collider width, which the side rays use. The three move methods shift the transform directly,
 * scaled by time scale.
 */
using UnityEngine;

public class BossControll : EnemyComponent
{
    public bool m_ColliderBelow;
    public bool m_ColliderLeft;
    public bool m_ColliderRight;
    public LayerMask layer;
    /// <summary>
    /// Added to the 0.1 start lift, this gives the downward ray a length of 0.6.
    /// </summary>
    private float m_RayOffSet = 0.5f;
    private BossAIData bossAIData;
    protected GameObject shadow;
    private float width;
    /// <summary>
    /// Looks up BossAIData on this GameObject on the first read and keeps it after that; the setter
    /// replaces the cached reference.
    /// </summary>
    public BossAIData m_BossAIDat
    {
        get
        {
            if (bossAIData == null)
            {
                bossAIData = GetComponent<BossAIData>();
            }
            return bossAIData;
        }
        set
        {
            bossAIData = value;
        }
    }

    void Start()
    {
        shadow = transform.Find("shadow").gameObject;
        // This is half the collider's x extent, and the side rays reach width + 20. For example, a
        // collider 4 wide gives width 2 and rays 22 long.
        width = MCollider.bounds.size.x / 2f;
    }

    protected virtual void FixedUpdate()
    {
        // Reset must run first because CheckRayToBelow only ever sets m_ColliderBelow to true, so
        // without it a past ground hit would keep the shadow shown.
        Reset();
        CheckRayToBelow();
        CheckRayToSide();
    }

    protected void CheckRayToBelow()
    {
        // The ray starts 0.1 above the pivot and runs 0.6 down, so it detects ground up to 0.5
        // below the pivot.
        HitBox hit = GeneralFunction.DrawDebugRay(transform.position + Vector3.up * 0.1f, -Vector3.up, 0.1f + m_RayOffSet, layer, true, Color.white);
        if (hit != null)
        {
            m_ColliderBelow = true;
            // The shadow goes to the hit point, raised by 0.03. For example, with a hit distance
            // of 0.3 the shadow sits at pivot y + 0.1 - 0.3 + 0.03, which is pivot y - 0.17.
            shadow.transform.position = transform.position + Vector3.up * 0.1f - Vector3.up * hit.distance + Vector3.up * 0.03f;
        }
        if (shadow)
        {
            // The shadow is hidden on any step without a ground hit.
            shadow.SetActive(m_ColliderBelow);
        }
    }

    protected void CheckRayToSide()
    {
        HitBox hit = GeneralFunction.DrawDebugRay(transform.position, -Vector3.right, width + 20, layer, true, Color.white);
        if (hit != null)
        {
            // && binds tighter than ||, so three kinds of hit count as a wall: the Terrain layer
            // with the Wall tag, the Wall layer, or the AirWall layer. Any other hit is treated
            // the same as a miss.
            if (hit.layer.Equals("Terrain") && hit.tag.Equals("Wall") || hit.layer.Equals("Wall") || hit.layer.Equals("AirWall"))
            {
                m_ColliderLeft = true;
                m_BossAIDat.leftDistance = hit.distance;
            }
            else
            {
                m_ColliderLeft = false;
                // 9999 is written in place of a distance whenever no qualifying wall is hit.
                m_BossAIDat.leftDistance = 9999f;
            }
        }
        else
        {
            m_ColliderLeft = false;
            m_BossAIDat.leftDistance = 9999f;
        }

        // The right-hand check mirrors the left one, using the same length and the same wall rule.
        hit = GeneralFunction.DrawDebugRay(transform.position, Vector3.right, width + 20, layer, true, Color.white);

        if (hit != null)
        {
            if (hit.layer.Equals("Terrain") && hit.tag.Equals("Wall") || hit.layer.Equals("Wall") || hit.layer.Equals("AirWall"))
            {
                m_ColliderRight = true;
                m_BossAIDat.rightDistance = hit.distance;
            }
            else
            {
                m_ColliderRight = false;
                m_BossAIDat.rightDistance = 9999f;
            }
        }
        else
        {
            m_ColliderRight = false;
            m_BossAIDat.rightDistance = 9999f;
        }
    }

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset;
    /// here it only clears the contact flags.
    /// </summary>
    protected virtual void Reset()
    {
        m_ColliderBelow = false;
        m_ColliderLeft = false;
        m_ColliderRight = false;
    }

    /// <summary>
    /// The move is force times Time.timeScale per call, not per second. For example, force 0.1 at
    /// timeScale 0.5 moves 0.05, and at timeScale 0 the object does not move.
    /// </summary>
    public void VerticalForce(float force)
    {
        transform.localPosition += new Vector3(0, force, 0) * Time.timeScale;
    }

    public void HorizonalForce(float force)
    {
        transform.localPosition += new Vector3(force, 0, 0) * Time.timeScale;
    }

    public void ExternalForce(Vector3 velocity)
    {
        transform.localPosition += velocity * Time.timeScale;
    }
}
