/*
 * Runs a fill-in-the-word quiz: each question shows a sentence with a gap and puts two candidate
 * words on two balls, the right one and its paired wrong one. Clicking the right ball moves it
 * into the gap and fades the screen, whose INVISIBLE event starts the next question; a wrong ball
 * costs a life and is locked out for that question. The game ends with die(1) after toAsk
 * questions or die(0) when lives run out.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Visual.FadeScreen;
using EduUtils.Interface;

using DG.Tweening;


public class GardenWordGameManager : MainGameScript
{
   public AudioClip goodFX;
   public AudioClip badFX;
   public LifeHUD lifeHUD;
   public ObjectSequence head;
   public ObjectSequence[] ballsWords;
   public Transform[] ballsPosition;
   public ObjectSequence sentences;
   public ParticleSystem poofFX;
   public int toAsk;
   [ReadOnly]
   public int asked;
   /// <summary>
   /// One randomizer per sentence, picking which variant of that sentence is shown.
   /// </summary>
   List<Randomizer> randomizerSentece = new List<Randomizer>();
   FadeScreen fadeScreen;
   List<GameObject> badBallClick;
   Randomizer randomSentenceIndex;
   int goodIndex;
   int badIndex;
   /// <summary>
   /// Gates ball clicks; false during the good-answer sequence and after the game ends.
   /// </summary>
   bool canClick;
   SoundManager sManager;
   SoundClip goodFXClip;
   SoundClip badFXClip;
   void Start()
   {
      SoundManager.reset();
      sManager = SoundManager.getInstance();
      goodFXClip = sManager.addSound( goodFX,"SFX" );
      badFXClip = sManager.addSound( badFX, "SFX" );
      fadeScreen = FadeScreen.CreateFadeScreen( FadeState.INVISIBLE, "foreground9" );
      fadeScreen.FadeEvent += doFadeScreen;
      CreateRandomizers();

      for ( int i = 0; i < ballsWords.Length; i++ )
      {
         ballsWords[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += doBallClick;
      }

      PutQuestion();

   }

   void doBallClick( GameObject target, MouseEventType type )
   {
      if ( type == MouseEventType.CLICK && canClick )
      {
         // A ball already answered wrong in this question is ignored.
         if ( badBallClick.Contains( target ) )
         {
            return;
         }


         ObjectSequence objSeq = target.GetComponent<ObjectSequence>();
         Instantiate( poofFX, objSeq.transform.position, Quaternion.identity );
         // Ball children are ordered like sentences, so matching indices means the right word.
         if ( objSeq.CurrentChildIndex == sentences.CurrentChildIndex )
         {
             canClick = false;
            //Good!
            Debug.Log("Good");
            sManager.Play(goodFXClip);
            StartCoroutine(EndLevelGood(target));
         }
         else
         {
            Transform ball = target.transform.parent;
            ballChangeColor(ball,0.6f,0.5f);
            sManager.Play(badFXClip);
            //Bad!
            Debug.Log("Bad");
            badBallClick.Add(target);
            StartCoroutine(BadClickAnim());
            TakeLife();
         }

      }
   }
   
   //Life lose
   void TakeLife()
   {
      // decreaseLifes returns the lives left; at zero or below, clicks stop and the game ends
      // lost.
      if (lifeHUD.decreaseLifes()<=0)
   {
        canClick = false;
        Debug.Log("End Game Bad");
        die(0);
   }
   }
   IEnumerator BadClickAnim()
   {
      head.setCurrentChildIndex(2);
      yield return new WaitForSeconds(1);
      // Skips restoring the idle head if a right answer or game over has locked clicks meanwhile.
      if(canClick)
      head.setCurrentChildIndex(0);
   }

   IEnumerator EndLevelGood(GameObject ballWords)
   {
       head.setCurrentChildIndex(1);
       yield return new WaitForSeconds(0.4f);
       MoveBallToEmptySpot(ballWords);
       yield return new WaitForSeconds(1.5f);
       fadeScreen.FadeInOut(0.7f, 0.5f);
   }

   void MoveBallToEmptySpot(GameObject ballWords)
   {
        Transform ball = ballWords.transform.parent;
        // Walks the chosen sentence, then its chosen variant, then that variant's first child,
        // which marks the gap.
        Transform sentenceEmptySpot = sentences.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform.GetChild(0);
      ball.DOMove(sentenceEmptySpot.position,0.5f).SetEase(Ease.Linear);
      EmptySpotWordChangeColor(sentenceEmptySpot);
      ballChangeColor(ball,0,0.5f);
   }

   void ballChangeColor(Transform ball,float alfa,float duration)
   {
      SpriteRenderer[] spriteRenderers = ball.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
         spriteRenderers[i].DOFade(alfa, duration).SetEase(Ease.Linear);
        }
   }
   void EmptySpotWordChangeColor(Transform sentenceEmptySpot)
   {
      SpriteRenderer EmptySpotWord = sentenceEmptySpot.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
      EmptySpotWord.DOFade(1, 0.5f).SetEase(Ease.Linear);
   }

   void doFadeScreen( FadeScreen target, FadeState state )
    {
        // Fires after the fade clears; the head returns to idle before the next question.
        if ( state == FadeState.INVISIBLE )
        {
          head.setCurrentChildIndex(0);
          PutQuestion();
        }
    }

   void PutQuestion()
   {
      asked++;
      // With toAsk 3, questions run at asked 1 to 3 and the fourth call ends the game.
      if (asked>toAsk)
      {
        Debug.Log("End Game Good");
        die(1);
      }
      else
      {
      ResetBalls();
      SelectSentence( sentences );
      PutWordsOnBalls(ballsWords);
      StartCoroutine(WaitToCanClick());
      }

   }
    void ResetBalls()
   {
      for (int i = 0; i < ballsWords.Length; i++)
      {
         Transform ball = ballsWords[i].transform.parent;
         ball.position = ballsPosition[i].position;
         // Zero duration restores full opacity at once.
         ballChangeColor(ball,1,0);
      }
      badBallClick = new List<GameObject>();
   }
   IEnumerator WaitToCanClick()
   {
       // The first question opens clicks at once; later ones wait 0.5 s after the fade.
       if (asked!=1)
       {
       yield return new WaitForSeconds(0.5f);
       }
         canClick = true;
   }
   public void CreateRandomizers()
   {
      randomSentenceIndex = new Randomizer( sentences.children, true );

      for ( int i = 0; i < sentences.children.Length; i++ )
      {
         Randomizer ran = new Randomizer( sentences.children[i].GetComponent<ObjectSequence>().children, false );
         randomizerSentece.Add( ran );
      }
   }
public void SelectSentence(ObjectSequence sentences)
{

   goodIndex = randomSentenceIndex.getRandom( false );
   // Sentences come in pairs: an even index pairs with the next, an odd one with the previous, so
   // 4 gives 5 and 5 gives 4.
   badIndex = goodIndex % 2 == 0 ? goodIndex + 1 : goodIndex - 1;
   // The partner index is handed to the randomizer's block rule.
   randomSentenceIndex.randomRule.addBlock( badIndex );

   sentences.setCurrentChildIndex( goodIndex );
   sentences.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex( randomizerSentece[goodIndex].getRandom( false ) );
}

public void PutWordsOnBalls( ObjectSequence[] ballsWords )
{
    int[] _indexs = {goodIndex,badIndex};
   ArrayUtils.randomize( ref _indexs );
   for ( int i = 0; i < ballsWords.Length; i++ )
   {
      // Indexes the two-element array per ball, so there must be at most two balls.
      ballsWords[i].setCurrentChildIndex( _indexs[i] );
   }
}
}
