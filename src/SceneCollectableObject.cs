/*
 * Pickup that applies its effect when the player touches it and then destroys itself. The type
 * selects the effect: Sp and Diamond add value, truncated to an int, through the buff manager; Hp
 * adds value to the player's hp; Star makes the player invincible, passing value as the first
 * argument. Every other type, including Shield, Key, Gift and Boot, is consumed with no effect.
 */
using UnityEngine;

public class SceneCollectableObject : MonoBehaviour
{
    private enum SceneCollectableEffectType
    {
        Nothing,
        Temporary,
        Lasting
    }

    private enum SceneCollectableType
    {
        Nothing,
        Sp,
        Hp,
        Star,
        Heart,
        Wing,
        Diamond,
        Shield,
        Key,
        Gift,
        Boot
    }

    [SerializeField] private SceneCollectableEffectType sceneCollectableEffectType;
    [SerializeField] private SceneCollectableType sceneCollectableType;
    [SerializeField] private float value;

    /// <summary>
    /// Empty hook that subclasses can override.
    /// </summary>
    protected virtual void Start()
    {
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            switch (sceneCollectableType)
            {
                case SceneCollectableType.Sp:
                    LevelManager.Instance.buffManager.AddSp((int)value);
                    break;
                case SceneCollectableType.Hp:
                    PlayerController.curPlayer.AddHp(value);
                    break;
                case SceneCollectableType.Star:
                    PlayerController.curPlayer.Invincible(value, true);
                    break;
                case SceneCollectableType.Diamond:
                    LevelManager.Instance.buffManager.AddDiamond((int)value);
                    break;
                case SceneCollectableType.Shield:
                    break;
                case SceneCollectableType.Key:
                    break;
                case SceneCollectableType.Gift:
                    break;
                case SceneCollectableType.Boot:
                    break;
            }

            Destroy(gameObject);
        }
    }
}
