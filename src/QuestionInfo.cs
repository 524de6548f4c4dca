using System.Collections.Generic;

namespace CyveRo
{
    /// <summary>
    /// Pregunta del banco de preguntas: enunciado, opciones e índice de la respuesta correcta
    /// </summary>
    public class QuestionInfo
    {
        public string Statement;
        public List<string> Options;
        public int Correct;

        public QuestionInfo(string statement, List<string> options, int correct)
        {
            Statement = statement;
            Options = options;
            Correct = correct;
        }
    }
}
