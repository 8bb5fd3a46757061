/*
 * Re-enables the par object every time this object is enabled, such as when it is spawned from the
 * pool.
 */
using UnityEngine;

public class Boss5Skill2 : MonoBehaviour
{
    [SerializeField]
    private GameObject par;

    private void OnEnable()
    {
        par.SetActive(true);
    }
}
