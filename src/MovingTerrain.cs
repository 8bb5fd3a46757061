/*
 * Scrolls a strip of child road pieces once the level has begun and recycles the children in
 * round-robin order. Each time the strip passes another movingWidth step, the next child is moved
 * to the far end, one width and one movingHeight further on than the last piece placed.
 * GetSecondRoadPositionY reports the local height of the child that will be recycled next.
 */
using UnityEngine;

public class MovingTerrain : MonoBehaviour
{
    private enum Direction
    {
        Nothing,
        Left,
        Right
    }

    [SerializeField] private float movingWidth;

    [SerializeField] private float movingHeight;

    [SerializeField] private int index;
    [SerializeField] private int movingIndex;
    [SerializeField] private int movingObjectIndex;
    [SerializeField] private float movingSpeed;

    [SerializeField] private Direction direction;

    private void Update()
    {
        if (!LevelManager.gameIsBegin)
        {
            return;
        }

        Moving();
    }

    private void Moving()
    {
        // Translate treats the given vector as local space by default.
        transform.Translate(-transform.right * movingSpeed * Time.deltaTime);
        if (direction == Direction.Left)
        {
            // Thresholds grow with movingIndex: with a width of 10, recycling happens at x of -10,
            // -20, -30 and so on.
            if (transform.position.x <= -movingWidth * movingIndex)
            {
                movingIndex++;
                movingObjectIndex++;
                // Wraps index back to 0 after the last child.
                index = index == transform.childCount ? 0 : index;
                transform.GetChild(index).localPosition =
                    new Vector3(movingObjectIndex * movingWidth, movingObjectIndex * movingHeight, 0);
                index++;
            }
        }
        else
        {
            // Every direction other than Left, Nothing included, takes this mirrored branch, which
            // uses positive thresholds and negative local x.
            if (transform.position.x >= movingWidth * movingIndex)
            {
                movingIndex++;
                movingObjectIndex++;
                index = index == transform.childCount ? 0 : index;
                transform.GetChild(index).localPosition =
                    new Vector3(movingObjectIndex * -movingWidth, movingObjectIndex * movingHeight, 0);
                index++;
            }
        }
    }

    public float GetSecondRoadPositionY()
    {
        int i = index == transform.childCount ? 0 : index;
        return transform.GetChild(i).localPosition.y;
    }
}
