/*
 * Handles a ball reaching the hole. When an object named as one of three ball clones enters this
 * trigger outside a tutorial round, it marks that player as holed, removes them from playersLeft,
 * and copies their Score entry into the newest AllScore record. A coroutine then hides the ball.
 * If the ball belongs to GameController.control.playerNumber, a HUD label is shown from strokes
 * minus par. Once every PlayerScore is holed, the coroutine opens the end panel and, on every
 * eighteenth level, flags the end of the set.
 */
using UnityEngine;
using System.Collections;

public class HoleIn : MonoBehaviour {

	void OnTriggerEnter(Collider ball){
		// Matching is by exact object name, including Unity's "(Clone)" suffix for instantiated
		// objects, so any other collider entering the trigger is ignored.
		if(ball.gameObject.name  == "TheBall(Clone)" || ball.gameObject.name == "TheRealBall(Clone)" || ball.gameObject.name  == "Potato(Clone)" )
        {
            if(!GameController.control.TutorialRoundForThisPlayer)
            {
                BallData bd = ball.gameObject.GetComponent<BallData>();
                // bd.playerNumber is used as the index into playersScore, Score and the per-hole
                // score arrays alike.
                GameController.control.playersScore[bd.playerNumber].isInHole = true;
                GameController.control.playersLeft.Remove(bd.playerNumber);
                // The last AllScore entry is the record being filled, so the holed player's result
                // lands there.
                GameController.control.AllScore[GameController.control.AllScore.Count - 1].score[bd.playerNumber] = GameController.control.Score[bd.playerNumber];

               

                GameController.control.holeIn = true;
                // The ball stays visible while the coroutine waits, and is deactivated only
                // afterwards.
                StartCoroutine(HideBall(ball.gameObject));
               
                AudioSource.PlayClipAtPoint(AudioManagment.control.holeIn, GameController.control.camera.transform.position);

				if (GameController.control.playerNumber == bd.playerNumber)
				{
                    CameraController.control.flagaAround = transform.position;
					// A negative result is under par. For example, 3 strokes on a par 4 gives -1
					// and shows "Birdie!".
					int setScore = GameController.control.AllScore [GameController.control.AllScore.Count - 1].score [GameController.control.playerNumber] - GameController.control.AllScore [GameController.control.AllScore.Count - 1].holePar;
					// HideBall times its wait with Time.deltaTime, which scales with timeScale, so
					// restoring 1 keeps that wait near three seconds.
					Time.timeScale = 1;
                    GameController.control.dontHideMe = true;

					// The open-ended checks at -4 and 4 mean every possible difference gets a
					// label.
					if (setScore <=-4) {
                        AudioManagment.control.Clap2();
						HudManagment.control.WinText.text="Triple Eagle!!!";
                       
					}
					else if (setScore ==-3) {
                        AudioManagment.control.Clap2();
						HudManagment.control.WinText.text="Double Eagle!!";
                       
					}
					else if (setScore ==-2) {
                        AudioManagment.control.Clap2();
						HudManagment.control.WinText.text="Eagle!";
                        
					}
					else if (setScore ==-1) {
                        AudioManagment.control.Clap1();
						HudManagment.control.WinText.text="Birdie!";
						
					}
					else if (setScore ==0) {
						HudManagment.control.WinText.text="Par";
						
					}
					else if (setScore ==1) {
						HudManagment.control.WinText.text="Bogey";
						
					}
					else if (setScore ==2) {
						HudManagment.control.WinText.text="Double bogey";
						
					}
					else if (setScore ==3) {
						HudManagment.control.WinText.text="Triple bogey";
						
					}
					else if (setScore >=4) {
						HudManagment.control.WinText.text="Hole in";
						
					}

                    CameraController.control.holeIn = true;
				}
			}
		}
	}

    IEnumerator HideBall(GameObject ball)
    {
        
        float i = 0f;
        // Each frame adds deltaTime/3, so the loop ends after about three seconds or as soon as
        // any touch is on screen.
        while(i <= 1 && Input.touchCount == 0)
        {
            i += Time.deltaTime/3f;
            yield return null;
        }

        GameController.control.dontHideMe = false;
        // Velocity is zeroed before deactivation, so the ball carries no motion if it is
        // reactivated.
        ball.rigidbody.velocity = Vector3.zero;
        ball.SetActive(false);

       
	    bool allPlayersDone = true;
        
        // A single unholed player keeps the round going; an empty playersScore counts as all done.
        foreach (PlayerScore ps in GameController.control.playersScore)
        {
            if (ps.isInHole == false)
            {
                allPlayersDone = false;
                break;
            }
        }
        
        if (allPlayersDone == true)
        {
            HudManagment.control.endPanelOn();
            HudManagment.control.SetEndScore();
            
           	GameController.control.actionPhase = 5;
            
			if(GameController.control.isUserSet)
			{
				// With a user set, levelPlayed decides the end of set (18, 36, ...); otherwise the
				// index of the loaded scene is tested the same way.
				if(GameController.control.levelPlayed %18 == 0)
				{
					CameraController.control.EndOfSet = true;
					GameController.control.fireWorksOn = true;
				}
			}
            else
            {
                if (Application.loadedLevel % 18 == 0)
                {
                    CameraController.control.EndOfSet = true;
                    GameController.control.fireWorksOn = true;
                }
            }

        }

       

  
        yield return null;
    }
}
