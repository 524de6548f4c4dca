using System.Linq;
using CyveRo.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyveRo.Tests
{
    /// <summary>
    /// Drives the example's scenes as the host does: load a scene at a saved level, then typed commands.
    /// </summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            Scenes.Register();
        }

        protected static void Start(string scene, int level = 0)
        {
            PlayerPrefs.SetInt("Level", level);
            Host.Load(scene);
        }

        protected static void Run(params string[] commands) => Host.Run(commands);

        /// <summary>
        /// Clicks through the dialogue shown, ten lines at most.
        /// </summary>
        protected static void EndDialogue()
        {
            for (int line = 0; line < 10 && Shown("DialoguePanel"); line++) Run("click ButtonNext");
        }

        protected static string Scene => SceneManager.GetActiveScene().name;

        protected static bool Shown(string name) => GameObject.Find(name);

        protected static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

        protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

        protected static string[] Texts(string name) => GameObject.Find(name).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

        protected static string SpriteOf(string name)
        {
            GameObject go = GameObject.Find(name);
            Sprite sprite = go.GetComponent<SpriteRenderer>() ? go.GetComponent<SpriteRenderer>().sprite : go.GetComponent<Image>().sprite;
            return sprite ? sprite.name : null;
        }

        protected static Vector3 PositionOf(string name) => GameObject.Find(name).transform.position;
    }
}
