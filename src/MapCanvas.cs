using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CyveRo
{
    /// <summary>
    /// Clase para el control del canvas del mapa
    /// </summary>
    public class MapCanvas : MonoBehaviour
    {
        /// <summary>
        /// Panel del lugar seleccionado minimizado
        /// </summary>
        public GameObject PlaceMinPanel;

        /// <summary>
        /// Panel lateral del lugar seleccionado ampliado
        /// </summary>
        public GameObject PlaceMaxPanel;

        /// <summary>
        /// Botón del entrar pequeño en el panel del lugar seleccionado
        /// </summary>
        public GameObject EnterButton;

        /// <summary>
        /// Apariencia del lugar en el mapa activado
        /// </summary>
        public Sprite PlaceOnSprite;
        

        /// <summary>
        /// Controla la apertura de los lugares del flujo
        /// </summary>
        public GameObject[] Flujo;

        /// <summary>
        /// El lugar final del mapa
        /// </summary>
        public GameObject ILE;

        /// <summary>
        /// Referenciador de los botones de la animación
        /// </summary>
        public Transform[] Buildings;

        /// <summary>
        /// Velocidad de la animación
        /// </summary>
        public float TimeAnimation;

        /// <summary>
        /// Distancia de movimiento de los botones
        /// </summary>
        public float DistanceAnimation;
        
        /// <summary>
        /// Identificador del último botón pulsado de la animación
        /// </summary>
        int indexLastBuilding;

        /// <summary>
        /// Índice del nivel actual
        /// </summary>
        int currentLevel;

        /// <summary>
        /// Cargar la imagen de fondo del nivel actual
        /// </summary>
        private void Start()
        {
            // The level indexes Flujo directly below, so it must be lower than Flujo.Length.
            currentLevel = PlayerPrefs.GetInt("Level");

            // Each level hides the places not reachable yet. Levels 0, 1, 3, 6 and 8 share one
            // layout, and ILE is hidden only at levels 2, 5 and 7. A level without a case hides
            // nothing.
            switch (currentLevel)
            {
                case 0:
                case 1:
                case 3:
                case 6:
                case 8:
                    Flujo[2].SetActive(false);
                    Flujo[5].SetActive(false);
                    Flujo[7].SetActive(false);
                    Flujo[4].SetActive(false);
                    break;
                case 2:
                    ILE.SetActive(false);
                    Flujo[5].SetActive(false);
                    Flujo[7].SetActive(false);
                    Flujo[4].SetActive(false);
                    break;
                case 4:
                    Flujo[0].SetActive(false);
                    Flujo[2].SetActive(false);
                    Flujo[5].SetActive(false);
                    Flujo[7].SetActive(false);
                    break;  
                case 5:
                    ILE.SetActive(false);
                    Flujo[2].SetActive(false);
                    Flujo[7].SetActive(false);
                    Flujo[4].SetActive(false);
                    break;
                case 7:
                    ILE.SetActive(false);
                    Flujo[2].SetActive(false);
                    Flujo[5].SetActive(false);
                    Flujo[4].SetActive(false);
                    break;
            }

            // Only the current level's place gets the activated look.
            Flujo[currentLevel].GetComponent<Image>().sprite = PlaceOnSprite;
        }

        /// <summary>
        /// Método que carga los datos del lugar seleccionado
        /// </summary>
        /// <param name="key">Identificador del lugar</param>
        public void ShowInfoPlace(string key)
        {
            //Almaceno la información del lugar seleccionado
            PlaceInfo place = TextsManager.Instance.Places[key];

            //Cambio la información del panel pequeño
            Text[] texts = PlaceMinPanel.GetComponentsInChildren<Text>(true);
            // Texts are addressed by hierarchy order: name, then address, then description in the
            // large panel.
            texts[0].text = place.Name;

            //Cambio la información del panel lateral grande
            texts = PlaceMaxPanel.GetComponentsInChildren<Text>(true);
            texts[0].text = place.Name;
            texts[1].text = place.Address;
            texts[2].text = place.Description;

            //Si el lugar seleccionado tiene una escena asignada y es el actualmente seleccionado, se muestra el botón del entrar
            if (place.Scene != string.Empty && Flujo[currentLevel] == EventSystem.current.currentSelectedGameObject)
            {
                // The enter button appears only when the place has a scene and the clicked object
                // is the current level's place, so only the current stop can be entered.
                EnterButton.SetActive(true);
                // Listeners are cleared first so that an earlier place's scene is not loaded as
                // well.
                EnterButton.GetComponent<Button>().onClick.RemoveAllListeners();
                EnterButton.GetComponent<Button>().onClick.AddListener(
                    () => {
                        // The lambda captures this call's place, so the button opens the scene
                        // chosen last.
                        MenuCanvas.Instance.PlayLevel(place.Scene);
                    }
                    );
            }
            else
            {
                EnterButton.SetActive(false);
            }            

            //Activo el panel de lugar
            PlaceMinPanel.SetActive(true);
        }

        /// <summary>
        /// Método para mover los botones de flujo
        /// </summary>
        /// <param name="indexBuilding">Identificador del botón pulsado</param>
        public void MovePlace(int indexBuilding)
        {
            // The index is stored even when it is -1, so ResetPlaces also skips the animation
            // afterwards.
            indexLastBuilding = indexBuilding;

            //Si el último botón pulsado es el seleccionado, movemos los botones y desactivamos el resto
            if (indexLastBuilding == -1) { return; }


            for (int i = 0; i < Buildings.Length; i++)
            {
                if(i != indexLastBuilding)
                {
                    // Every place except the pressed one moves down by DistanceAnimation from
                    // where it is now. For example, y 3 with distance 2 goes to 1, and ResetPlaces
                    // brings it back to 3. Two calls without a reset move it down twice.
                    Vector3 pos = new Vector3(Buildings[i].position.x, Buildings[i].position.y - DistanceAnimation, Buildings[i].position.z);
                    StartCoroutine(CorgiTools.MoveFromTo(Buildings[i].gameObject, Buildings[i].position, pos, TimeAnimation));
                }
                
            }
        }

        /// <summary>
        /// Método para resetear la posición de los botones de flujo
        /// </summary>
        public void ResetPlaces()
        {
            // The offset is undone relative to the current position, so it pairs with one
            // MovePlace call.
            if (indexLastBuilding == -1) { return; }

            for (int i = 0; i < Buildings.Length; i++)
            {
                if (i != indexLastBuilding)
                {
                    Vector3 pos = new Vector3(Buildings[i].position.x, Buildings[i].position.y + DistanceAnimation, Buildings[i].position.z);
                    StartCoroutine(CorgiTools.MoveFromTo(Buildings[i].gameObject, Buildings[i].position, pos, TimeAnimation));
                }

            }
        }
    }
}
