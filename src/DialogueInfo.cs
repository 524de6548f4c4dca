using System.Collections.Generic;

namespace CyveRo
{
    /// <summary>
    /// Diálogo: para cada línea, el personaje que habla, su expresión y su texto
    /// </summary>
    public class DialogueInfo
    {
        public List<string> Order = new List<string>();
        public List<string> Expressions = new List<string>();
        public List<string> Texts = new List<string>();
    }
}
