/*
 * Lets the player pick one character by clicking it, then plays a fade in and out. When the screen
 * is invisible again, it reports the picked index through SelectedDone and hides itself.
 */
using UnityEngine;
using EduUtils;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Interface;

public class BattleCharacterSelector : MonoBehaviour {
	public Transform[] Characters;
	private FadeScreen FSCreen;
	private int charIndex = -1;
	
	public bool selected;

  public event UnityEngine.Events.UnityAction<int> SelectedDone;

	private void Start()
	{
   FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
   FSCreen.FadeEvent += DoFade;
 
   // Each character gets its own mouse listener, and DoChoose finds the clicked one by its
   // position in Characters.
   foreach(Transform character in Characters)
   {
     character.gameObject.AddComponent<MouseEventSystem>().MouseEvent += DoChoose;
   }
  }
  
  private void DoChoose(GameObject target, MouseEventType type)
  {
    // Once selected is set, later clicks are ignored, so only the first pick counts.
    if(type != MouseEventType.CLICK || selected)
      return;
    
    int index = System.Array.IndexOf(Characters, target.transform);
    selected = true;
    ChooseCharacter(index);
  }
  
  private void DoFade(FadeScreen target, FadeState state)
  {
    // SelectedDone fires only after the fade, so the level appears behind the covered screen.
    if(state == FadeState.INVISIBLE)
    {
      if(SelectedDone != null)
      {
        SelectedDone(charIndex);
      }
      gameObject.SetActive(false);
    }
  }
	
	private void ChooseCharacter(int index)
	{
	  charIndex = index;
    selected = true;
	  FSCreen.FadeInOut(0.7f,0.5f);
	}
}
