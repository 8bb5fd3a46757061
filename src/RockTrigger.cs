/*
 * Launches rocks from the parent's RockPos child when the player first enters the trigger. Awake
 * reads force and cdTime from parts 2 and 4 of the parent's name split on '-'. Build, if called,
 * overwrites those values and also sets the direction and style. A Once trigger fires a single
 * rock; a Loop trigger fires one every cdTime seconds for as long as the coroutine runs, and each
 * of those is removed after 15 seconds.
 */
using System.Collections;
using UnityEngine;
using System.Globalization;

public class RockTrigger : SceneObjectScriptableBase
{
    public enum Rock_Style
    {
        Nothing,
        Once,
        Loop
    }

    [SerializeField] private Rock_Style style;
    [SerializeField] private float cdTime;
    [SerializeField] private BoxCollider trigger;
    private Transform rockPos;
    /// <summary>
    /// Holds only the most recently spawned rock.
    /// </summary>
    private Rock rock;

    private Rock.Direction direction;
    [SerializeField] private float force;

    private void Awake()
    {
        string[] arr = transform.parent.name.Split('-');
        force = float.Parse(arr[2], CultureInfo.InvariantCulture);
        cdTime = float.Parse(arr[4], CultureInfo.InvariantCulture);
        rockPos = transform.parent.Find("RockPos");
    }

    public override void Build(params string[] properties)
    {
        direction = Rock.Direction.Nothing;
        // An unmatched name leaves the direction as Nothing, which gives the rock no impulse.
        switch (properties[0])
        {
            case "Up":
                direction = Rock.Direction.Up;
                break;
            case "Down":
                direction = Rock.Direction.Down;
                break;
            case "Left":
                direction = Rock.Direction.Left;
                break;
            case "Right":
                direction = Rock.Direction.Right;
                break;
            case "Forward":
                direction = Rock.Direction.Forward;
                break;
            case "Back":
                direction = Rock.Direction.Back;
                break;
        }

        force = float.Parse(properties[1], CultureInfo.InvariantCulture);
        // Any value other than "Once" means Loop.
        style = properties[2].Equals("Once") ? Rock_Style.Once : Rock_Style.Loop;
        cdTime = float.Parse(properties[3], CultureInfo.InvariantCulture);
        rockPos = transform.parent.Find("RockPos");
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            StartCoroutine(Trigger());
            // Disabling the collider makes this a one-shot trigger.
            trigger.enabled = false;
        }
    }

    IEnumerator Trigger()
    {
        if (style == Rock_Style.Once)
        {
            GameObject go = rockPos.gameObject.AddChild(Resources.Load<GameObject>("New/SceneObject/Rock"));
            rock = go.GetComponent<Rock>();
            rock.Build(direction, force);
            rock.Fire();
        }
        else
        {
            // The loop ends only when the coroutine stops, for example when this object is
            // disabled or destroyed; with cdTime 3, about five rocks exist at once.
            while (true)
            {
                GameObject go = rockPos.gameObject.AddChild(Resources.Load<GameObject>("New/SceneObject/Rock"));
                rock = go.GetComponent<Rock>();
                rock.Build(direction, force);
                rock.Fire();
                StartCoroutine(DestroyRock(go));
                yield return new WaitForSeconds(cdTime);
            }
        }
    }

    IEnumerator DestroyRock(GameObject rock)
    {
        yield return new WaitForSeconds(15f);
        Destroy(rock);
    }
}
