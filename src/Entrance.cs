/*
 * Animates an entrance effect: before the game begins both particle systems grow, ps1 toward a
 * start size of 2. Once it begins they shrink, and the object is destroyed when ps1 reaches zero.
 */
using UnityEngine;

public class Entrance : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem ps1;
    [SerializeField]
    private ParticleSystem ps2;

    private float ps1MaxSize = 2;

    // Update is called once per frame
    void Update()
    {
        if (!LevelManager.gameIsBegin)
        {
            if (ps1.main.startSizeMultiplier < ps1MaxSize)
            {
                ParticleAnimation(1);
            }
        }
        if (LevelManager.gameIsBegin)
        {
            if (ps1.main.startSizeMultiplier > 0)
            {
                ParticleAnimation(-1);
            }
        }
        if (LevelManager.gameIsBegin)
        {
            // Shrinking usually steps past 0 into negative values.
            if (ps1.main.startSizeMultiplier <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    private void ParticleAnimation(float sign)
    {
        ParticleSystem.MainModule main1 = ps1.main;
        ParticleSystem.MainModule main2 = ps2.main;

        // ps1 changes 40 times faster than ps2; at 60 frames a second ps1 moves about 0.033 per
        // frame and takes about a second to reach 2.
        main1.startSizeMultiplier += Time.deltaTime * 2.0f * sign;
        main2.startSizeMultiplier += Time.deltaTime * 0.05f * sign;
    }
}
