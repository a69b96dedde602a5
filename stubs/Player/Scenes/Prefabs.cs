// Stand-in for the Unity player (host), not the product: the prefabs the data names by Resources path.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Prefabs
    {
        public static void Register()
        {
            Host.RegisterPrefab("Prefabs/Monster", Monster);
            Host.RegisterPrefab("Prefabs/Boss", Boss);
        }

        /// <summary>
        /// A monster: its picture and the Animator that Ice freezes.
        /// </summary>
        static GameObject Monster()
        {
            var go = Make.Ui("Monster", null);
            go.AddComponent<Image>();
            go.AddComponent<Animator>();
            return go;
        }

        /// <summary>
        /// The boss: like a monster, with the Spawn dummy its projectiles start from.
        /// </summary>
        static GameObject Boss()
        {
            var go = Make.Ui("Boss", null);
            go.AddComponent<Image>();
            go.AddComponent<Animator>();
            Make.Child<Dummy>("Spawn", go).ID = DummyID.Spawn;
            return go;
        }
    }
}
