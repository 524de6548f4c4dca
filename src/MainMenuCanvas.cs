using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyveRo
{
    /// <summary>
    /// Clase para el control del canvas del Menú Principal
    /// </summary>
    public class MainMenuCanvas : MonoBehaviour
    {
        /// <summary>
        /// Paneles de la interfaz
        /// </summary>
        public List<GameObject> Panels;

        /// <summary>
        /// Fondo del menú principal
        /// </summary>
        public GameObject Background;

        /// <summary>
        /// Fondo estático (aparece cuando se despliega los créditos, etc...)
        /// </summary>
        public GameObject Background_Empty;

        /// <summary>
        /// Objeto que contiene todos los personajes del menú
        /// </summary>
        public GameObject CharactersObject;

        /// <summary>
        /// Método para asignar los botones del menú
        /// </summary>
        void Start()
        {
            //Referenciar los botones del menú principal
            Text[] texts = Panels[0].GetComponentsInChildren<Text>(true);
            // Labels are assigned by position, so MenuButtons needs at least as many entries as
            // this panel has Text components.
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].text = TextsManager.Instance.MenuButtons[i];
            }

            //Referenciar los botones de la reproducción
            texts = Panels[3].GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++)
            {
                // Panel 3 reuses MenuButtons from index 0, so its labels repeat the first entries
                // of panel 0.
                texts[i].text = TextsManager.Instance.MenuButtons[i];
            }

            //Asignar el texto del Panel "Acerca de"
            Panels[1].SetActive(true);
            // GetComponentInChildren skips inactive objects. The panel is turned on just long
            // enough to find its Text and is then turned off again.
            Panels[1].GetComponentInChildren<Text>().text = TextsManager.Instance.AboutText;
            Panels[1].SetActive(false);

            //Asignar el texto del Panel "Créditos"
            Panels[2].SetActive(true);
            Panels[2].GetComponentInChildren<Text>().text = TextsManager.Instance.CreditsText;
            Panels[2].SetActive(false);
        }

        /// <summary>
        /// Comprueba si el panel del diálogo está ya iniciado de no ser así se muestra el diálogo inicial
        /// </summary>
        public void InitMenu()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a first run counts as level 0,
            // the same as after ResetGame. At level 0 the second button of panel 0 is hidden.
            // Otherwise panel 3 replaces panel 0.
            if (PlayerPrefs.GetInt("Level") == 0)
            {
                Panels[0].GetComponentsInChildren<Button>(true)[1].gameObject.SetActive(false);
                Panels[0].SetActive(true);
            }
            else
            {
                //Desactivo el panel hasta que termine el diálogo
                Panels[0].SetActive(false);
                Panels[3].SetActive(true);
            }
        }    

        /// <summary>
        /// Método para mostrar un panel.
        /// Es lanzado desde un evento de botón.
        /// </summary>
        /// <param name="index">Identificador del panel a mostrar</param>
        public void ShowPanel(int index)
        {
            for (int i = 0; i < Panels.Count; i++)
            {
                Panels[i].SetActive(false);
            }

            // Once progress exists, a request for panel 0 shows panel 3 instead, matching
            // InitMenu.
            if(index == 0 && PlayerPrefs.GetInt("Level") != 0)
            {
                Panels[3].SetActive(true);
            }
            else
            {
                //Desactivo todos los paneles y activo el deseado
                Panels[index].SetActive(true);
            }

            //Activo el fondo del menú principal solo si el índice es 0
            Background.SetActive(index == 0);

            //Activo el fondo estático del menú principal si el índice es distinto de 0
            Background_Empty.SetActive(index != 0);
        }

        /// <summary>
        /// Método para mover los personajes hacia la izquierda en la animación del panel del "Comenzar"
        /// </summary>
        public void MoveCharacters()
        {
            // The target is 10 world units to the left of the current position, reached over 1
            // second.
            Vector3 target = new Vector3(CharactersObject.transform.position.x - 10, CharactersObject.transform.position.y, CharactersObject.transform.position.z);
            StartCoroutine(CorgiTools.MoveFromTo(CharactersObject, CharactersObject.transform.position, target, 1f));
        }

        /// <summary>
        /// Método para resetear el juego
        /// </summary>
        public void ResetGame()
        {
            // Level 0 is the value that InitMenu, ShowPanel and MapCanvas treat as a fresh start.
            PlayerPrefs.SetInt("Level", 0);
        }
    }
}
