/*
 * Starts the story intro music each time the view is enabled.
 */
using TORVAVIO;
using UnityEngine;

public class ViewIntro : View
{
   protected override void OnEnable()
   {
      MusicManager.Get().PlayMusic(Game.Get().musics.storyIntro);
   }
}
