using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CyveRo.Example
{
    /// <summary>
    /// The host's part of the engine: loads a scene and plays the typed commands click, touch,
    /// wait and show, with a frame run after each.
    /// </summary>
    public static class Host
    {
        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Engine.RunFrame();
        }

        public static void Run(params string[] commands)
        {
            foreach (string command in commands) Command(command);
        }

        public static void Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click":
                    Click(Find(argument));
                    break;
                case "touch":
                    // The finger is on it for a frame, then lifted for the frame below.
                    Engine.Touch(Find(argument).transform.position);
                    Engine.RunFrame();
                    break;
                case "wait":
                    Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                case "":
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0] + " (click, touch, wait, show)");
            }
            Engine.RunFrame();
        }

        /// <summary>
        /// A button is selected and runs its onClick when interactable; anything else gets the
        /// mouse at its position.
        /// </summary>
        static void Click(GameObject target)
        {
            Button button = target.GetComponent<Button>();
            if (!button)
            {
                Engine.PressMouse(target.transform.position);
            }
            else if (button.interactable)
            {
                EventSystem.current.currentSelectedGameObject = target;
                button.onClick.Invoke();
            }
        }

        static GameObject Find(string name)
        {
            GameObject found = GameObject.Find(name);
            if (!found) throw new ArgumentException("no active object named " + name);
            return found;
        }

        /// <summary>
        /// The scene's name, then each active object with a shown Text, Image or SpriteRenderer,
        /// indented by its depth, with its text or its sprite's name.
        /// </summary>
        public static string Show()
        {
            StringBuilder screen = new StringBuilder(SceneManager.GetActiveScene().name + "\n");
            foreach (GameObject root in Engine.Roots) Show(root, 1, screen);
            return screen.ToString();
        }

        static void Show(GameObject go, int depth, StringBuilder screen)
        {
            if (!go.activeSelf) return;
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            string shown = text && text.enabled ? "\"" + text.text + "\""
                : image && image.enabled ? SpriteName(image.sprite)
                : sprite && sprite.enabled ? SpriteName(sprite.sprite) : null;
            if (shown != null) screen.Append(new string(' ', 2 * depth) + go.name + ": " + shown + "\n");
            for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1, screen);
        }

        static string SpriteName(Sprite sprite) => sprite ? sprite.name : "(none)";
    }
}
