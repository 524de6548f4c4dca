/*
 * Reads questions from an XML text asset into four lists when the object wakes, and keeps the
 * object alive across scene loads. The XML is walked as questions element, then stage, then
 * question, then fields. Each question goes into its stage's list and also into a fourth list that
 * holds every question.
 */
using UnityEngine;
using System.Collections.Generic;


namespace CyveRo
{
    public class LoadQuestionsInfo : MonoBehaviour {

        /// <summary>
        /// Index 0 holds grammar, 1 vocabulary, 2 phrasal, and 3 every question read, whatever its
        /// stage.
        /// </summary>
        public List<List<QuestionInfo>> myQuestions { get; set; }

        public TextAsset file;

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            LoadMenuInfo();
        }

        public void LoadMenuInfo()
        {
            // Calling this again rebuilds the lists from scratch instead of adding to them.
            myQuestions = new List<List<QuestionInfo>>();
            myQuestions.Add(new List<QuestionInfo>());
            myQuestions.Add(new List<QuestionInfo>());
            myQuestions.Add(new List<QuestionInfo>());
            myQuestions.Add(new List<QuestionInfo>());
            GetInfoQuestions();
        }

        void GetInfoQuestions()
        {
            System.Xml.XmlDocument xmlFile = new System.Xml.XmlDocument();
            // With no resolver, external DTDs or entities named in the XML are not fetched.
            xmlFile.XmlResolver = null;
            xmlFile.LoadXml(file.text);
            // Finds every element named questions at any depth, so several such blocks are all
            // read.
            System.Xml.XmlNodeList xmlContent = xmlFile.GetElementsByTagName("questions");

            foreach (System.Xml.XmlNode mainNode in xmlContent)
            {
                foreach (System.Xml.XmlNode stage in mainNode.ChildNodes)
                {
                    foreach (System.Xml.XmlNode element in stage.ChildNodes)
                    {
                        string statement = string.Empty;
                        List<string> options = new List<string>();
                        // Stays 0 if a question has no correct field.
                        int correct = 0;
                        foreach (System.Xml.XmlNode node in element.ChildNodes)
                        {
                            if (node.Name.Equals("statement"))
                                statement = node.InnerText;
                            // Options are added in the order they appear in the XML, not by the
                            // number in their name, and a question can end up with fewer than
                            // four.
                            if (node.Name.Equals("option1") || node.Name.Equals("option2") || node.Name.Equals("option3") || node.Name.Equals("option4"))
                                options.Add(node.InnerText);
                            if (node.Name.Equals("correct"))
                                correct = int.Parse(node.InnerText);
                        }

                        if (stage.Name.Equals("grammar"))
                            myQuestions[0].Add(new QuestionInfo(statement, options, correct));
                        else if (stage.Name.Equals("vocabulary"))
                            myQuestions[1].Add(new QuestionInfo(statement, options, correct));
                        else if (stage.Name.Equals("phrasal"))
                            myQuestions[2].Add(new QuestionInfo(statement, options, correct));

                        // Questions under an unknown stage name land only in this list.
                        myQuestions[3].Add(new QuestionInfo(statement, options, correct));
                    }
                }
            }
        }
    }
}
