namespace CyveRo
{
    /// <summary>
    /// Pista de una escena
    /// </summary>
    public class ClueInfo
    {
        public string Title;
        public string Description;
    }
}
