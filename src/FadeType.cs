namespace CyveRo
{
    /// <summary>
    /// Sentido del fundido de la música ambiente
    /// </summary>
    public enum FadeType
    {
        FadeIn,
        FadeOut
    }
}
