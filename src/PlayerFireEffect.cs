/*
 * When enabled while a player spawn pool exists, waits 0.45 seconds, then moves itself under that
 * pool's object and resets its scale to one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerFireEffect : MonoBehaviour
{
    void OnEnable()
    {
        if (PlayerController.playerSpawnPool)
        {
            StartCoroutine(ReParent());
        }
    }

    IEnumerator ReParent()
    { 
        yield return new WaitForSeconds(0.45f);
        transform.parent = PlayerController.playerSpawnPool.transform;
        transform.localScale = Vector3.one;
    }
}
