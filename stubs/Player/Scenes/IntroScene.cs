// Stand-in for the Unity player (host), not the product: the Intro scene (story pages, then the hero choice).
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class IntroScene
    {
        public static void Build()
        {
            var canvas = Make.Ui("IntroCanvas", null);
            canvas.AddComponent<Canvas>();

            var view = Make.Ui("ViewIntro", canvas).AddComponent<ViewIntro>();
            var story = Make.Ui("Story", view.gameObject);
            story.AddComponent<StorySequence>();
            // The story here is two fixed text pages and the choice page; the heroes' and button's
            // images carry no sprite, as Make.Button adds a bare Image.
            Make.Text("Page1", story).text = "Once upon a time, a village lost its pictures.";
            Make.Text("Page2", story).text = "A young hero set out to paint them back.";

            // The last page is the hero choice; the sequence stops there.
            var choice = Make.Ui("GenderChoice", story).AddComponent<GenderChoice>();
            Make.Text("ChoiceText", choice.gameObject).text = "Who are you? Left: the boy, right: the girl. Then Return.";
            choice.heroBoy = Hero("HeroBoy", choice.gameObject, -1f);
            choice.heroGirl = Hero("HeroGirl", choice.gameObject, 1f);
            choice.buttonNext = Make.Button("ButtonNext", choice.gameObject);
            Make.Position(choice.buttonNext.gameObject, 0f, -1f);
            choice.audioNext = Make.Audio("intro_next");
        }

        static HeroView Hero(string name, GameObject parent, float x)
        {
            var hero = Make.Ui(name, parent).AddComponent<HeroView>();
            Make.Position(hero.gameObject, x, 0f);
            hero.selectionButton = Make.Button("SelectionButton", hero.gameObject);
            hero.selectionFeedback = Make.Ui("SelectionFeedback", hero.gameObject);
            return hero;
        }
    }
}
