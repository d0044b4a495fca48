/*
 * Runs the turn-based duel between the Cat and Dog controllers. When one side reports its throw
 * finished, this checks whether the other side was hit, raises HitEvent, and hands the turn over
 * by calling StartAction on the other side. A reported death ends the match through LevelDone
 * instead. Init must be called first to mark which animal the player controls.
 */
using UnityEngine;
using EduUtils.Interface;

public class BattleLevelManager : MonoBehaviour {
	public PlayerBattleActionController Cat;
	public PlayerBattleActionController Dog;

	public event UnityEngine.Events.UnityAction<bool> LevelDone;
  public event UnityEngine.Events.UnityAction ThrewEvent;
  public event UnityEngine.Events.UnityAction<bool> HitEvent;

  private void Start()
  {
    Cat.ThrewDone += Cat_Action;
    Dog.ThrewDone += Dog_Action;
    Dog.SwishEvent += SwishDone;
    Cat.SwishEvent += SwishDone;
  }
  
  private void SwishDone()
  {
    if(ThrewEvent != null)
    {
      ThrewEvent();
    }
  }

  private void Dog_Action(bool death, bool player, string animal)
  {
    if(death)
    {
      FinishMatch(animal, player);
      return;
    } else
    {
      // HitEvent carries Dog.isPlayer, so a hit by the player's animal reports true and a hit by
      // the opponent reports false. A miss also reports false.
      if(Cat.wasHit)
      {
        if(HitEvent != null)
        {
          HitEvent(Dog.isPlayer);
        }
        Debug.Log("Hit!");
      }else
      {
        if(HitEvent != null)
        {
          HitEvent(false);
        }
        Cat.DoMissedAnim(); 
        Dog.DoSadAnim();
      }
    }
    // The turn passes to the Cat whether the throw hit or missed. It is skipped only when the
    // match has ended.
    Cat.StartAction();
  }

  private void Cat_Action(bool death, bool player, string animal)
  {
    if (death)
    {
      FinishMatch(animal,player);
		  return;
    } else
    {
      if(Dog.wasHit)
      {
        if(HitEvent != null)
        {
          HitEvent(Cat.isPlayer);
        }
        Debug.Log("Hit!");
      } else
      {
        if(HitEvent != null)
        {
          HitEvent(false);
        }
        Dog.DoMissedAnim();
        Cat.DoSadAnim();
      }
    }
    // This mirrors Dog_Action, so turns alternate Cat, Dog, Cat and so on until a death.
    Dog.StartAction();
  }
  
  private void FinishMatch(string killedAnimal, bool playerDeath)
  {
    Dog.gameObject.SetActive(false);
    Cat.gameObject.SetActive(false);
	Debug.Log ("Match finished!..." + killedAnimal + " was killed");
	if(LevelDone != null)
	{
      LevelDone(playerDeath);
    }
  }
  
  public void Init(int playerIndex)
  {
    // Index 0 is the first character in the selector. It makes the Dog the player's animal, and
    // only the chosen side gets Init.
    if(playerIndex == 0)
    {
      Dog.isPlayer = true;
      Dog.Init();
    } else
    {
      Cat.isPlayer = true;
      Cat.Init();
    }
  }
}
