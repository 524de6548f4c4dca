/*
 * Parses the XML text asset in file once, in Awake, into the menu button labels, the about and
 * credits texts, three end-credit strings, and dictionaries of places, puzzles, clues and
 * dialogues. Other scripts read them through the static Instance, so they must not read them
 * before this object's Awake has run.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace CyveRo
{
    /// <summary>
    /// Clase que carga todos los textos del juego desde su fichero XML
    /// </summary>
    public class TextsManager : MonoBehaviour
    {
        /// <summary>
        /// Awake sets this, so the last TextsManager to wake replaces it; each scene build creates
        /// a new one.
        /// </summary>
        public static TextsManager Instance = null;

        public TextAsset file;

        /// <summary>
        /// Diálogos por clave (el nombre del objeto del DialogueEvent)
        /// </summary>
        public Dictionary<string, DialogueInfo> Dialogues = new Dictionary<string, DialogueInfo>();

        /// <summary>
        /// Pistas por nombre de escena
        /// </summary>
        public Dictionary<string, ClueInfo> Clues = new Dictionary<string, ClueInfo>();

        /// <summary>
        /// Puzzles por NamePuzzle
        /// </summary>
        public Dictionary<string, PuzzleInfo> Puzzles = new Dictionary<string, PuzzleInfo>();

        /// <summary>
        /// Lugares del mapa por la clave de su botón
        /// </summary>
        public Dictionary<string, PlaceInfo> Places = new Dictionary<string, PlaceInfo>();

        public List<string> MenuButtons = new List<string>();
        public string AboutText, CreditsText, EndCreditsText1, EndCreditsText2, EndCreditsText3;

        void Awake()
        {
            Instance = this;

            XmlDocument xmlFile = new XmlDocument();
            // A null XmlResolver stops the parser from fetching any external DTD or entity that
            // the text refers to.
            xmlFile.XmlResolver = null;
            xmlFile.LoadXml(file.text);

            foreach (XmlElement button in xmlFile.GetElementsByTagName("button"))
                MenuButtons.Add(button.InnerText);
            // Each of these lookups takes the first element with the tag and throws if there is
            // none.
            AboutText = xmlFile.GetElementsByTagName("about")[0].InnerText;
            CreditsText = xmlFile.GetElementsByTagName("credits")[0].InnerText;

            // endcredits needs at least three child nodes, and a comment counts as one.
            XmlNodeList endCredits = xmlFile.GetElementsByTagName("endcredits")[0].ChildNodes;
            EndCreditsText1 = endCredits[0].InnerText;
            EndCreditsText2 = endCredits[1].InnerText;
            EndCreditsText3 = endCredits[2].InnerText;

            // Every place needs name, address and description children; a missing one gives a null
            // element and throws.
            foreach (XmlElement place in xmlFile.GetElementsByTagName("place"))
            {
                // GetAttribute gives string.Empty for a place without a scene.
                Places[place.GetAttribute("key")] = new PlaceInfo
                {
                    Name = place["name"].InnerText,
                    Address = place["address"].InnerText,
                    Description = place["description"].InnerText,
                    Scene = place.GetAttribute("scene")
                };
            }

            // A repeated name keeps the last element, because the indexer overwrites the earlier
            // entry.
            foreach (XmlElement puzzle in xmlFile.GetElementsByTagName("puzzle"))
                Puzzles[puzzle.GetAttribute("name")] = new PuzzleInfo { Description = puzzle.InnerText };

            foreach (XmlElement clue in xmlFile.GetElementsByTagName("clue"))
                Clues[clue.GetAttribute("scene")] = new ClueInfo { Title = clue["title"].InnerText, Description = clue["description"].InnerText };

            foreach (XmlElement dialogue in xmlFile.GetElementsByTagName("dialogue"))
            {
                DialogueInfo info = new DialogueInfo();
                // The three lists are filled together, so index i in each refers to the same line;
                // a dialogue with no lines gets three empty lists.
                foreach (XmlElement line in dialogue.GetElementsByTagName("line"))
                {
                    info.Order.Add(line.GetAttribute("character"));
                    info.Expressions.Add(line.GetAttribute("expression"));
                    info.Texts.Add(line.InnerText);
                }
                Dialogues[dialogue.GetAttribute("key")] = info;
            }
        }
    }
}
