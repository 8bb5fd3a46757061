/*
 * A world-space health bar whose fill is the material float _HP. ShowHpBar creates the player or
 * enemy prefab under a parent, ties it to a root transform and sets it full. UpdateHp sets a
 * target that the shown rate drains toward at one unit per second. Enemy bars also follow the root
 * each frame and shake briefly on each update, and the child visual hides on disable and returns
 * 0.1 s after enable.
 */
using System;
using System.Collections;
using UnityEngine;

public class HpBar : MonoBehaviour
{
    #region Fields
    private Transform root;
    public GameObject child;

    private HpBar_Type hpBar_Type;

    private Material hpBarMat;

    private float targetRate;
    private float rate;

    private bool isShake;
    private float shakeFactor;
    private Vector3 tempShakeFactor;
    private float shakeTime;
    private float tempShakeTime;
    #endregion
    #region Enum
    public enum HpBar_Type
    {
        Nothing,
        Player,
        Enemy
    }
    #endregion
    #region Event
    public static HpBar ShowHpBar(GameObject parent, Transform root, HpBar_Type hpBarType = HpBar_Type.Enemy)
    {
        GameObject child;
        // 创建
        if (hpBarType == HpBar_Type.Player)
        {
            child = NGUITools.AddChild(parent, Resources.Load<GameObject>("New/SceneObject/HpBar_Player"));
        }
        else
        {
            child = NGUITools.AddChild(parent, Resources.Load<GameObject>("New/SceneObject/HpBar_Enemy"));
        }
        child.name = "HpBar";
        var hpBar = child.GetComponent<HpBar>();
        hpBar.root = root;

        hpBar.hpBar_Type = hpBarType;
        hpBar.InitHpBar(hpBarType);
        return hpBar;
    }

    private void InitHpBar(HpBar_Type hpBarType = HpBar_Type.Enemy)
    {       
        hpBarMat = transform.Find("hpbar").GetComponent<MeshRenderer>().material;

        // Reads the field set by ShowHpBar before this call, not the parameter.
        if(hpBar_Type == HpBar_Type.Enemy)
        {
            transform.localEulerAngles = Vector3.up * 90;
        }

        targetRate = 1f;
        rate = 1f;
        hpBarMat.SetFloat("_HP", rate);
    }

    private IEnumerator ShowDelay()
    {
        yield return new WaitForSeconds(0.1f);
        child.transform.localPosition = Vector3.forward * -0.8f;
        child.SetActive(true);
    }

    public void UpdateHp(float _rate)
    {
        // A full rate snaps both values, so healing to full shows at once; any other rate only
        // moves the target, and because Update only lowers rate, a partial rise is not shown.
        if(_rate == 1)
        {
            targetRate = 1f;
            rate = 1f;
            hpBarMat.SetFloat("_HP", rate);
        }
        else
        {
            targetRate = _rate;
        }

        if (hpBar_Type == HpBar_Type.Enemy)
        {
            StartShake(0.15f, 0.1f);
        }
    }

    private void Update()
    {
        if(root && hpBar_Type == HpBar_Type.Enemy)
        {
            transform.position = root.position;
        }

        if (isShake)
        {
            // Example: StartShake(0.15, 0.1) jitters the child within 0.1 units on x and y for
            // about 0.15 s, then re-centres it at z -0.8.
            if (tempShakeTime > 0f)
            {
                tempShakeFactor = Vector3.zero;
                tempShakeTime -= Time.deltaTime;
                if (tempShakeTime <= 0f)
                {
                    child.transform.localPosition = Vector3.forward * -0.8f;
                    isShake = false;
                }
                else
                {
                    tempShakeFactor = UnityEngine.Random.insideUnitSphere * shakeFactor;
                    tempShakeFactor.z = 0;
                    child.transform.localPosition = tempShakeFactor + Vector3.forward * -0.8f;
                }
            }
        }
        else
        {
            child.transform.localPosition = Vector3.forward * -0.8f;
        }

        if (rate > targetRate)
        {
            // Example: going from 1 to 0.4 takes about 0.6 s, and the last step can go slightly
            // below the target because nothing clamps it.
            rate -= Time.deltaTime;
            hpBarMat.SetFloat("_HP", rate);
        }
    }
    #endregion

    #region Public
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
    #endregion

    #region Lifecycle
    private void OnDisable()
    {
        child.SetActive(false);
    }

    private void OnEnable()
    {
        // The child reappears 0.1 s after enabling, at its rest offset.
        StartCoroutine(ShowDelay());
    }
    #endregion


}
