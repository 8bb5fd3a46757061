/*
 * Ends the level when a living player enters. It sets the game-over flag, blocks input and hides
 * the main UI. If the map has talkings at position 5 it plays those first, otherwise it goes
 * straight to the ending. The ending is the scene's helicopter animation if there is one; if not,
 * it sets the win state with a 0.1 second wait and calls GameFinish on the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerminalTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        // A dead player entering causes nothing.
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.isDead)
        {
            LevelManager.gameIsOver = true;
            PlayerController.curPlayer.inputBlock = true;
            LevelManager.Instance.maingameUI.SetActive(false);
            List<StTalking> talkings = LocalDataService.GetStTalkingsByMapIdAndPosition(LevelManager.Instance.MCurrentLevel, 5);
            if (talkings != null && talkings.Count > 0)
            {
                // This callback holds the same ending choice as the branch below for maps without
                // talkings, so a change to one must go to both.
                TalkingUIManager.OpenTalkingPanel(talkings, () =>
                {
                    if (LevelManager.Instance.sceneManager.endingHelicopter)
                    {
                        StartCoroutine(LevelManager.Instance.sceneManager.endingHelicopter.EndingAnimation());
                    }
                    else
                    {
                        LevelManager.Instance.WaitTimeWin = 0.1f;
                        LevelManager.Instance.GameState = Game_State_Enum.S_Win;
                        PlayerController.curPlayer.GameFinish();
                    }
                });
            }
            else
            {
                if (LevelManager.Instance.sceneManager.endingHelicopter)
                {
                    StartCoroutine(LevelManager.Instance.sceneManager.endingHelicopter.EndingAnimation());
                }
                else
                {
                    LevelManager.Instance.WaitTimeWin = 0.1f;
                    LevelManager.Instance.GameState = Game_State_Enum.S_Win;
                    PlayerController.curPlayer.GameFinish();
                }
            }
        }
    }
}
