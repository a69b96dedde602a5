// Stand-in for the Unity player (host), not the product: small helpers the scene and prefab builders share.
using System.Reflection;
using TORVAVIO;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// What the editor does when a scene is authored: create objects under a parent, add
    /// components, fill serialized fields (private ones by reflection, as the inspector does).
    /// </summary>
    public static class Make
    {
        public static GameObject Go(string name, GameObject parent = null)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        /// <summary>
        /// A UI object: its transform is a RectTransform.
        /// </summary>
        public static GameObject Ui(string name, GameObject parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        /// <summary>
        /// A child object holding one component of type T.
        /// </summary>
        public static T Child<T>(string name, GameObject parent) where T : Component
        {
            return Go(name, parent).AddComponent<T>();
        }

        public static T UiChild<T>(string name, GameObject parent) where T : Component
        {
            return Ui(name, parent).AddComponent<T>();
        }

        /// <summary>
        /// Sets a serialized field, public or private, as the inspector would.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            var type = target.GetType();
            FieldInfo info = null;
            while (info == null && type != null)
            {
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                type = type.BaseType;
            }
            info.SetValue(target, value);
        }

        public static Text Text(string name, GameObject parent)
        {
            return UiChild<Text>(name, parent);
        }

        /// <summary>
        /// A button out of automatic navigation: arrows reach it only through links set on it
        /// (Link, or the menus' own), so they never wander into another view.
        /// </summary>
        public static Button Button(string name, GameObject parent)
        {
            var button = UiChild<Button>(name, parent);
            button.gameObject.AddComponent<Image>();
            button.navigation = new Navigation { mode = Navigation.Mode.None };
            return button;
        }

        /// <summary>
        /// Explicit navigation from a selectable to its neighbours (null: none that way).
        /// </summary>
        public static void Link(Selectable from, Selectable up, Selectable down, Selectable left, Selectable right)
        {
            from.navigation = new Navigation
            {
                mode = Navigation.Mode.Explicit,
                selectOnUp = up,
                selectOnDown = down,
                selectOnLeft = left,
                selectOnRight = right,
            };
        }

        /// <summary>
        /// A button whose click sends a MenuButtonEvent (the map's buttons; menus wire their own).
        /// </summary>
        public static Button MenuButton(string name, GameObject parent, ButtonID id)
        {
            var button = Button(name, parent);
            button.onClick.AddListener(() => EventDispatcher.global.Send(new MenuButtonEvent(id)));
            return button;
        }

        /// <summary>
        /// A Menu named "Menu" under the parent, one button per entry, top to bottom.
        /// </summary>
        public static Menu Menu(GameObject parent, params (string name, ButtonID id)[] entries)
        {
            var go = Ui("Menu", parent);
            var menu = go.AddComponent<Menu>();
            for (int i = 0; i < entries.Length; i++)
            {
                var button = Button(entries[i].name, go);
                Position(button.gameObject, 0f, -i);
                menu.buttons.Add(button);
                menu.buttonIDs.Add(entries[i].id);
            }
            return menu;
        }

        /// <summary>
        /// A button whose click sends a ButtonEvent with that id.
        /// </summary>
        public static Button EventButton(string name, GameObject parent, string id)
        {
            var button = Button(name, parent);
            button.onClick.AddListener(() => EventDispatcher.global.Send(new ButtonEvent(id)));
            return button;
        }

        /// <summary>
        /// A blank art placeholder with a name.
        /// </summary>
        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        public static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        /// <summary>
        /// An audio event asset playing one placeholder clip.
        /// </summary>
        public static AudioEvent Audio(string name)
        {
            var e = ScriptableObject.CreateInstance<AudioEvent>();
            e.name = name;
            e.clips = new[] { Clip(name) };
            return e;
        }

        public static void Position(GameObject go, float x, float y)
        {
            go.transform.localPosition = new Vector3(x, y, 0f);
        }
    }
}
