/*
 * Plays a sprite-sheet animation by scaling the main texture down to one tile and stepping its
 * offset through every tile at framerate. After each pass it stops, or, if loop is set, pauses for
 * delaytime and plays the pass again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrameAnimation : MonoBehaviour
{
    public int tileX = 1;
    public int tileY = 1;
    public float framerate = 12;

    public float delaytime;
    public bool loop;
    private int c;
    private int count;
    private List<Vector2> offsetArray;

    private int r;
    private float secPerFrame;
    private float timet;

    private void Start()
    {
        StartCoroutine(Play());
    }

    public IEnumerator Play()
    {
        offsetArray = new List<Vector2>();

        secPerFrame = 1.0f / framerate;

        GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2((float)1 / tileX, (float)1 / tileY));

        r = 0;
        while (r < tileY)
        {
            c = 0;
            while (c < tileX)
            {
                // Rows are listed top-down because texture offsets count from the bottom: with
                // tileX = tileY = 2 the order is (0,0.5), (0.5,0.5), (0,0), (0.5,0).
                offsetArray.Add(new Vector2(c * 1f / tileX, (tileY - 1 - r) * 1f / tileY));

                c++;
            }

            r++;
        }

        count = 0;

        timet = 0.0f;


        while (true)
        {
            count = 0;
            while (count < tileY * tileX)
            {
                var nowoffset = offsetArray[count];
                GetComponent<Renderer>().material.SetTextureOffset("_MainTex", nowoffset);

                // The last tile still stays on screen for one frame before the pass ends.
                if (count == tileY * tileX - 1)
                {
                    timet += secPerFrame;
                    yield return new WaitForSeconds(secPerFrame);

                    break;
                }

                timet += secPerFrame;
                yield return new WaitForSeconds(secPerFrame);

                count++;
            }

            if (!loop)
                break;

            // timet adds up the time spent in the current pass and the pause, and goes back to 0
            // once the pause ends.
            timet += delaytime;

            yield return new WaitForSeconds(delaytime);

            timet = 0;
        }
    }
}
