namespace CyveRo
{
    /// <summary>
    /// Textos de un puzzle
    /// </summary>
    public class PuzzleInfo
    {
        public string Description;
    }
}
