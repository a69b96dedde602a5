// Stand-in for the Unity player (host), not the product: the Ending scene.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class EndingScene
    {
        public static void Build()
        {
            var canvas = Make.Ui("EndingCanvas", null);
            canvas.AddComponent<Canvas>();

            var view = Make.Ui("EndingView", canvas).AddComponent<EndingView>();
            Make.Text("EndingText", view.gameObject).text = "The pictures of the world are back. The end.";
        }
    }
}
