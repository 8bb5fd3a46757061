/*
 * The first time the player enters, it closes the guide panel if a guide manager exists and
 * destroys this sign.
 */
using UnityEngine;

public class GuideSign : SceneObjectScriptableBase
{
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            if(GameGuideManager.instance)
            {
                GameGuideManager.instance.Close();
            }
            Destroy(gameObject);
        }
    }
}
