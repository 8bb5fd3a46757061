/*
 * Camera controller run in FixedUpdate. It first applies random shake to a child root, then places
 * the camera according to the game mode and a chain of flags. Forced-moving mode follows only y.
 * Otherwise the first set flag wins: the boss camera point, a hold during boss time, bounded
 * follow, the victory, boss or guide targets, or the default follow with edge locking. With no
 * player it eases toward the level start point. Die and Reborn tween a grandchild and drive the
 * Beautify saturation down or up.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// Set in Start; it is null until a CameraFollow has started.
    /// </summary>
    private static CameraFollow _instance;
    [SerializeField]
    private GameObject m_Target;
    [SerializeField]
    private float leftDisableFollowDistance = 10;
    [SerializeField]
    private float rightDisableFollowDistance = 10;
    public float offsetY = 0.6f;
    private Vector3 m_CurrentVector;
    private float m_CurrentX;
    private float m_CurrentY;
    public bool needSmoothFollow;
    public bool needSmoothFollowByVictory;
    public bool needSmoothFollowByBoss;
    public bool needSmoothFollowToBossCameraPos;
    public bool needSmoothFollowByGuide;    
    public bool isBossTime;
    public float curCameraHeight;//现在相机的高度，当为9999时为跟随动态高度
    /// <summary>
    /// x, y and z hold the eased camera coordinates between steps, and the m_Current fields hold
    /// the SmoothDamp velocities.
    /// </summary>
    private float x;
    private float y;
    private float tempY;
    private float z;
    [SerializeField]
    private Transform shakeRoot;
    private bool isShake;
    private float shakeFactor;
    private Vector3 tempShakeFactor;
    private float shakeTime;
    private float tempShakeTime;
    public ScreenFade screenFade;
    private TweenPosition tp;
    public AnimationCurve animationCurve;
    private BeautifyEffect.Beautify beautify;
    private bool isDead;
    public static CameraFollow Instance
    {
        get { return _instance; }
    }

    void Start()
    {
        _instance = this;
        curCameraHeight = 0;
        isShake = false;
        x = LevelManager.Instance.sceneManager.startPoint.position.x;
        // y starts offsetY above the start point while the transform sits exactly on it, so the
        // first steps ease the camera up by the offset.
        y = LevelManager.Instance.sceneManager.startPoint.position.y + offsetY;
        z = transform.position.z;
        transform.position = LevelManager.Instance.sceneManager.startPoint.position;
        beautify = GetComponentInChildren<BeautifyEffect.Beautify>();
        isDead = false;
    }

    void FixedUpdate()
    {
        if (PlayerController.curPlayer != null)
        {
            if (isShake)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step. For example,
                // StartShake(0.3, 0.1) gives about 0.3 seconds of offsets up to 0.1, and then the
                // root recenters.
                if (tempShakeTime > 0)
                {
                    tempShakeFactor = Vector3.zero;
                    tempShakeTime -= Time.deltaTime;
                    if (tempShakeTime <= 0)
                    {
                        shakeRoot.localPosition = Vector3.zero;
                        isShake = false;
                    }
                    else
                    {
                        // Takes a random point within radius shakeFactor and zeroes its z, so the
                        // shake moves only x and y.
                        tempShakeFactor = Random.insideUnitSphere * shakeFactor;
                        tempShakeFactor.z = 0;
                        shakeRoot.localPosition = tempShakeFactor;
                    }
                }
            }
            else
            {
                // The root is recentered on every step without shake, so StopShake takes effect on
                // the next step.
                shakeRoot.localPosition = Vector3.zero;
            }
            //横版游戏
            if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving)
            {
                // Eases only y toward the player's y, without offsetY; x is not changed.
                y = Mathf.SmoothDamp(y, PlayerController.curPlayer.transform.position.y, ref m_CurrentY, 0.2f);
                transform.position = new Vector3(transform.position.x, y, transform.position.z);
            }
            else
            {
                if (LevelManager.gameIsOver)
                {
                    // This return also skips the saturation update at the end of the method.
                    return;
                }
                if (!LevelManager.gameIsBegin)
                {
                    m_Target = LevelManager.Instance.sceneManager.startPoint.gameObject;
                }
                else
                {
                    // Looks the player object up by name on every step.
                    m_Target = GameObject.Find("Character Controller");
                }

                // The boss camera point overrides every other flag, and the return skips the
                // saturation update.
                if (needSmoothFollowToBossCameraPos)
                {//若为BOSS战镜头
                    Vector3 pos = LevelManager.Instance.sceneManager.bossCameraPos.position;
                    transform.position = Vector3.SmoothDamp(transform.position, pos, ref m_CurrentVector, 0.5f);
                    return;
                }
                if (isBossTime)
                {
                    // Holds the camera where it is and skips the saturation update.
                    return;
                }
                if (needSmoothFollow)
                {
                    Vector3 pos = Vector3.zero;
                    // Near the left bound, x is pinned to the bound plus the distance, and y is
                    // aimed at 0. For example, with the bound at 0 and a distance of 10, a target
                    // at x 4 aims the camera at 10, while a target at 25 aims at 25.
                    if (Mathf.Abs(LevelManager.Instance.sceneManager.leftBound.position.x - m_Target.transform.position.x) <= leftDisableFollowDistance)
                    {
                        pos = new Vector3(LevelManager.Instance.sceneManager.leftBound.position.x + leftDisableFollowDistance, 0, transform.position.z);
                    }
                    else
                    {
                        pos = new Vector3(m_Target.transform.position.x, 0, transform.position.z);
                    }
                    transform.position = Vector3.SmoothDamp(transform.position, pos, ref m_CurrentVector, 0.2f);
                }
                else if (needSmoothFollowByVictory)
                {
                    // Victory, boss and guide modes each aim one unit below their object.
                    Vector3 pos = LevelManager.Instance.sceneManager.escape.transform.position + Vector3.up * -1;
                    transform.position = Vector3.SmoothDamp(transform.position, pos, ref m_CurrentVector, 0.5f);
                }
                else if (needSmoothFollowByBoss)
                {
                    Vector3 pos = LevelManager.Instance.boss.transform.position + Vector3.up * -1;
                    transform.position = Vector3.SmoothDamp(transform.position, pos, ref m_CurrentVector, 0.5f);
                }
                else if (needSmoothFollowByGuide)
                {
                    Vector3 pos = LevelManager.Instance.guideObjectPos.position + Vector3.up * -1;
                    transform.position = Vector3.SmoothDamp(transform.position, pos, ref m_CurrentVector, 0.5f);
                }
                else
                {
                    //竖版跑酷
                    if (LevelManager.Instance.GameType == Game_Type_Enum.Vertical || LevelManager.Instance.GameType == Game_Type_Enum.VerticalBoss)
                    {
                        // Vertical modes keep the current x, so only y follows.
                        x = transform.position.x;
                    }
                    else
                    {
                        // Near either bound, x freezes at the camera's current x instead of
                        // snapping to the bound; elsewhere it eases toward the target.
                        if (Mathf.Abs(LevelManager.Instance.sceneManager.leftBound.position.x - m_Target.transform.position.x) <= leftDisableFollowDistance ||
                            Mathf.Abs(LevelManager.Instance.sceneManager.rightBound.position.x - m_Target.transform.position.x) <= rightDisableFollowDistance)
                        {
                            x = transform.position.x;
                        }
                        else
                        {
                            x = Mathf.SmoothDamp(x, m_Target.transform.position.x, ref m_CurrentX, 0.2f);
                        }
                    }
                    // tempY is read only by the no-player branch below.
                    if (curCameraHeight == 9999)
                    {
                        tempY = m_Target.transform.position.y;
                    }
                    else
                    {
                        tempY = curCameraHeight;
                    }

                    // Only the exact value 100000000 snaps y to the target's y without offset; any
                    // other value eases y toward target y + offsetY.
                    if (curCameraHeight == 100000000)
                    {
                        y = m_Target.transform.position.y;
                    }
                    else
                    {
                        y = Mathf.SmoothDamp(y, m_Target.transform.position.y + offsetY, ref m_CurrentY, 0.2f);
                    }
                    z = transform.position.z;
                    // While the target is the start point, x snaps to the start point's x instead
                    // of using the eased x.
                    if (m_Target != LevelManager.Instance.sceneManager.startPoint.gameObject)
                    {

                        transform.position = new Vector3(x, y, z);
                    }
                    else
                    {
                        transform.position = new Vector3(m_Target.transform.position.x, y, z);
                    }
                }
            }
        }
        else
        {
            m_Target = LevelManager.Instance.sceneManager.startPoint.gameObject;
            x = Mathf.SmoothDamp(x, m_Target.transform.position.x, ref m_CurrentX, 0.2f);
            // Eases y toward tempY, the last height chosen in the default branch, which is 0 if
            // that branch never ran.
            y = Mathf.SmoothDamp(y, tempY, ref m_CurrentY, 0.2f);
            z = transform.position.z;
            transform.position = new Vector3(m_Target.transform.position.x, y, z);
        }
        if (isDead)
        {
            // Saturation drops at 2 per second while dead and rises at 2 per second otherwise. For
            // example, from 1 it falls past -2 in about 1.5 seconds.
            if (beautify.saturate >= -2)
            {
                beautify.saturate -= Time.deltaTime * 2;
            }
        }
        else
        {
            if (beautify.saturate <= 1)
            {
                beautify.saturate += Time.deltaTime * 2;
            }
        }
    }

    /// <summary>
    /// In the forced-moving and vertical modes the cached y is reset as well, so easing does not
    /// pull the camera back. The cached x is not reset here; the parameterless overload copies the
    /// current x.
    /// </summary>
    public void SetCameraPos(Vector3 position)
    {
        if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving || LevelManager.Instance.GameType == Game_Type_Enum.Vertical || LevelManager.Instance.GameType == Game_Type_Enum.VerticalBoss)
        {
            y = position.y;
        }
        transform.position = position;
    }

    public void SetCameraPos()
    {
        x = transform.position.x;
    }

    /// <summary>
    /// Restarts the countdown even while a shake is already running.
    /// </summary>
    public void StartShake(float time, float _shakeFactor)
    {
        isShake = true;
        shakeTime = time;
        tempShakeTime = shakeTime;
        shakeFactor = _shakeFactor;
    }

    public void StopShake()
    {
        isShake = false;
    }

    public void Die()
    {
        if (!tp)
        {
            // Creates the tween on the first call only, targeting the first child of the first
            // child. Its from value is that object's local position at that moment, and later
            // calls reuse the tween.
            tp = UITweener.Begin<TweenPosition>(transform.GetChild(0).GetChild(0).gameObject, 2.5f, 0);
            tp.from = transform.GetChild(0).GetChild(0).localPosition;
            tp.to = new Vector3(-0.3f, 0.85f, -3.7f);
            tp.ignoreTimeScale = true;
            tp.animationCurve = animationCurve;
        }
        tp.duration = 2.5f;
        tp.PlayForward();
        isDead = true;
    }

    public void Reborn()
    {
        // tp is created only in Die, so Die must have run before Reborn; the reverse plays over
        // 0.25 seconds.
        tp.duration = 0.25f;
        tp.PlayReverse();
        isDead = false;
    }
}
