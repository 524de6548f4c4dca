namespace CyveRo
{
    /// <summary>
    /// Lugar del mapa; Scene es string.Empty si el lugar no tiene escena
    /// </summary>
    public class PlaceInfo
    {
        public string Name;
        public string Address;
        public string Description;
        public string Scene;
    }
}
