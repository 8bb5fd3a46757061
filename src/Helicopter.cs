/*
 * Drives the helicopter for the level's opening and ending through its animator and position
 * tween. BuildOpenning flies it along x to the start point, idles on arrival and plays the
 * helicopter music. BuildEnding sets a 2 s tween 15 units to the right whose finish declares the
 * win, but only arms it; OnStart plays it. EndingAnimation hides the player after 0.35 s, and
 * OnStop drops the player at the land point.
 */
using System.Collections;
using UnityEngine;

public class Helicopter : MonoBehaviour
{
    public Animator animator;
    public TweenPosition tp;
    public Transform landPoint;


    #region Event
    public void BuildOpenning()
    {
        tp.from = transform.position;
        tp.to = new Vector3(LevelManager.Instance.sceneManager.startPoint.position.x, transform.position.y, 0);
        tp.ResetToBeginning();
        // AddOnFinished adds to the existing delegates, so calling this again stacks another idle
        // trigger.
        tp.AddOnFinished(new EventDelegate(() => { animator.SetTrigger("idle"); }));
        tp.PlayForward();
        animator.SetTrigger("move");

        // sound
        GameAudioManager.PlayBGM("helicopter");
    }

    public void BuildEnding()
    {
        tp.from = transform.position;
        tp.to = transform.position + Vector3.right * 15;
        tp.duration = 2f;
        // The tween is reset but not played here; OnStart plays it.
        tp.ResetToBeginning();
        tp.AddOnFinished(new EventDelegate(() => { 
            LevelManager.gameIsOver = true;
            LevelManager.Instance.WaitTimeWin = 0.1f;
            LevelManager.Instance.GameState = Game_State_Enum.S_Win;
            PlayerController.curPlayer.GameFinish();
        }));
    }

    public IEnumerator EndingAnimation()
    {
        yield return new WaitForSeconds(0.35f);
        PlayerController.curPlayer.gameObject.SetActive(false);
        animator.SetTrigger("move");
        GameAudioManager.PlayBGM("helicopter");
    }

    public void OnStart()
    {
        tp.PlayForward();
    }

    public void OnStop()
    {
        PlayerController.curPlayer.transform.parent = null;
        // The player is unparented first, then placed half a unit below landPoint.
        PlayerController.curPlayer.transform.position = landPoint.position - Vector3.up * 0.5f;
    }
    #endregion
}
