/*
 * Bricks that sink under the player. Build reads the sink delay and keeps the resting position and
 * colour. Touching starts a timer: at half the delay the bricks turn red, at the full delay
 * gravity takes the rigidbody. Stepping off early, or restoreTotalTime after the sinking starts,
 * returns everything to Normal at the original pose.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

//可下沉砖块逻辑
public class SinkableBrick : SceneObjectScriptableBase
{
    private enum BrickState 
    {
        Nothing,
        Normal,
        Touching,
        Sinking,
    }
    [SerializeField]
    private BrickState curBrickState;
    [SerializeField]
    private List<MeshRenderer> bricks;
    [SerializeField]
    private float touchStartTime;
    [SerializeField]
    private float touchToChangeColorTime;
    [SerializeField]
    private float touchToSinkTime;
    [SerializeField]
    private float restoreStartTime;
    [SerializeField]
    private float restoreTotalTime;
    [SerializeField]
    private Rigidbody curRigidbody;

    private Vector3 originalPos;
    private Color originalColor;
    private bool isColorChanged;
    private bool isSinked;

    public override void Build(params string[] properties)
    {
        curBrickState = BrickState.Normal;
        // Parsed with the invariant culture so "1.5" means 1.5 seconds in any locale; the colour
        // then changes at 0.75 seconds.
        touchToSinkTime = float.Parse(properties[0], CultureInfo.InvariantCulture);
        touchToChangeColorTime = touchToSinkTime / 2;
        originalPos = transform.position;
        // Restore gives all bricks the first brick's colour.
        originalColor = bricks[0].material.color;
    }

    void OnCollisionEnter(Collision collider)
    {
        if (collider.gameObject.tag.Equals("Player"))
        {
            // touchStartTime of 0 means no touch is running; Restore sets it back to 0.
            if (curBrickState == BrickState.Normal && touchStartTime == 0)
            {
                curBrickState = BrickState.Touching;
                touchStartTime = Time.time;
                return;
            }
        }
    }

    void OnCollisionExit(Collision collider)
    {
        if (collider.gameObject.tag.Equals("Player"))
        {
            switch (curBrickState)
            {
                // Leaving while Sinking does nothing, so a falling brick only returns through the
                // timer in Update.
                case BrickState.Touching:
                    Restore();
                    break;
            }
        }
    }

    private void Update()
    {
        switch (curBrickState)
        {
            case BrickState.Touching:
                if (Time.time - touchStartTime >= touchToChangeColorTime&&!isColorChanged)
                {
                    ChangeBrickColor();
                }

                if (Time.time - touchStartTime >= touchToSinkTime&&!isSinked)
                {
                    BrickSinking();
                }
                break;
            case BrickState.Sinking:
                // restoreTotalTime counts from the moment sinking began.
                if (Time.time - restoreStartTime >= restoreTotalTime)
                {
                    Restore();
                }
                break;
        }
    }

    private void ChangeBrickColor()
    {
        isColorChanged = true;
        foreach (MeshRenderer temp in bricks)
        {
            temp.material.color = Color.red;
        }
    }

    private void BrickSinking()
    {
        curBrickState = BrickState.Sinking;
        isSinked = true;
        // With isKinematic off, physics moves the body; Restore turns it back on before it resets
        // position and rotation.
        curRigidbody.useGravity = true;
        curRigidbody.isKinematic = false;
        restoreStartTime = Time.time;
    }

    private void Restore()
    {
        curBrickState = BrickState.Normal;
        curRigidbody.useGravity = false;
        curRigidbody.isKinematic = true;
        transform.eulerAngles = Vector3.zero;
        transform.position = originalPos;

        foreach (MeshRenderer temp in bricks)
        {
            temp.material.color = originalColor;
        }

        touchStartTime = 0.0f;
        restoreStartTime = 0.0f;
        isColorChanged = false;
        isSinked = false;
    }
}
