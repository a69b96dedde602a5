// Stand-in for the Unity player (host), not the product: the Title scene.
using TORVAVIO;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the Title scene under one canvas: the title menu with five buttons in play, tutorial,
    /// options, credits, quit order, the tutorial's back button and two pages, the options view
    /// with sound and language lists and an OK button, and the credits view with its back button.
    /// </summary>
    public static class TitleScene
    {
        public static void Build()
        {
            var canvas = Make.Ui("TitleCanvas", null);
            canvas.AddComponent<Canvas>();

            // Menu order as ViewTitle.ChildFinished reselects it: tutorial 1, options 2, credits 3.
            var title = Make.Ui("ViewTitle", canvas).AddComponent<ViewTitle>();
            title.menu = Make.Menu(title.gameObject,
                ("Play", ButtonID.PLAY),
                ("Tutorial", ButtonID.TUTORIAL),
                ("Options", ButtonID.OPTIONS),
                ("Credits", ButtonID.CREDITS),
                ("Quit", ButtonID.QUIT));
            title.textNewOrContinue = Make.Text("TextNewOrContinue", title.menu.buttons[0].gameObject);

            var tutorial = Make.Ui("TutorialView", canvas).AddComponent<TutorialView>();
            Tutorial(tutorial);

            var options = Make.Ui("OptionsView", canvas).AddComponent<OptionsView>();
            options.soundList = ListValue("SoundList", options.gameObject, 1f);
            options.langList = ListValue("LangList", options.gameObject, 0f);
            options.okButton = Make.Button("OkButton", options.gameObject);
            Make.Position(options.okButton.gameObject, 0f, -1f);
            Make.Link(options.soundList, null, options.langList, null, null);
            Make.Link(options.langList, options.soundList, options.okButton, null, null);
            Make.Link(options.okButton, options.langList, null, null, null);

            var credits = Make.Ui("CreditsView", canvas).AddComponent<CreditsView>();
            credits.backButton = Make.Button("BackButton", credits.gameObject);
            Make.Text("CreditsText", credits.gameObject).text = "Credits";
        }

        /// <summary>
        /// The tutorial's back button and its pages (TutorialView and GameTutorialView alike).
        /// </summary>
        public static void Tutorial(TutorialView tutorial)
        {
            tutorial.buttonBack = Make.Button("ButtonBack", tutorial.gameObject);
            var pages = Make.Ui("Pages", tutorial.gameObject);
            pages.AddComponent<PageNavigation>();
            Make.Text("Page1", pages).text = "Fill the cells the numbers ask for.";
            Make.Text("Page2", pages).text = "Cross the cells that stay empty.";
        }

        static UI.ListValueView ListValue(string name, GameObject parent, float y)
        {
            var go = Make.Ui(name, parent);
            Make.Position(go, 0f, y);
            var list = go.AddComponent<UI.ListValueView>();
            list.label = Make.UiChild<TMPro.TextMeshProUGUI>("Label", go);
            list.previousClickable = Make.UiChild<Clickable>("Previous", go);
            list.previousClickable.gameObject.AddComponent<Image>();
            list.nextClickable = Make.UiChild<Clickable>("Next", go);
            list.nextClickable.gameObject.AddComponent<Image>();
            return list;
        }
    }
}
