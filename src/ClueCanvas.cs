using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace CyveRo
{
    /// <summary>
    /// Clase para el canvas de las pistas
    /// </summary>
    public class ClueCanvas : MonoBehaviour
    {
        /// <summary>
        /// Panel de la pista entera
        /// </summary>
        GameObject CluePanel;

        /// <summary>
        /// Panel de la pista del minigame
        /// </summary>
        GameObject ClueMinPanel;

        /// <summary>
        /// Panel de la pista aumentada
        /// </summary>
        GameObject ClueMaxPanel;

        /// <summary>
        /// Método referenciador del panel de la pista
        /// </summary>
        void Awake()
        {
            //Recorro los hijos del objeto hasta encontrar el panel de la pista
            for (int i = 0; i < transform.childCount; i++)
            {
                // A direct child named exactly "CluePanel" must exist, because the second loop
                // reads its children. Without it, CluePanel stays null.
                if(transform.GetChild(i).name == "CluePanel")
                {
                    CluePanel = transform.GetChild(i).gameObject;
                }                
            }
            //Recorro los hijos del panel de la pista hasta encontrar los paneles de las pistas
            for (int i = 0; i < CluePanel.transform.childCount; i++)
            {
                // Only direct children of CluePanel are searched, so the min and max panels cannot
                // be nested deeper.
                if (CluePanel.transform.GetChild(i).name == "ClueMinPanel")
                {
                    ClueMinPanel = CluePanel.transform.GetChild(i).gameObject;
                }
                else if (CluePanel.transform.GetChild(i).name == "ClueMaxPanel")
                {
                    ClueMaxPanel = CluePanel.transform.GetChild(i).gameObject;
                }
            }
        }

        /// <summary>
        /// Método para mostrar los datos del panel de la pista
        /// </summary>
        public void ShowCluePanel()
        {
            //Almaceno la información de la pista	
            ClueInfo info = TextsManager.Instance.Clues[SceneManager.GetActiveScene().name];


            // Indices follow hierarchy order and include the panel's own Image if it has one. Slot
            // 1 receives the sprite loaded from Resources/Clues/<scene>_Clue.
            Image[] images = ClueMaxPanel.GetComponentsInChildren<Image>(true);
            //Cargo la imagen de la pista
            images[1].sprite = Resources.Load<Sprite>("Clues/" + SceneManager.GetActiveScene().name + "_Clue");

            Text[] texts = ClueMaxPanel.GetComponentsInChildren<Text>(true);
            //Cambio el título y descripción de la pista aumentada
            texts[0].text = info.Title;
            texts[1].text = info.Description;

            // The four buttons are addressed by hierarchy position. Reordering them in the scene
            // swaps their actions.
            Button[] buttons = ClueMinPanel.GetComponentsInChildren<Button>(true);
            //Acción del botón para ver la pista aumentada
            buttons[0].onClick.RemoveAllListeners();
            // Listeners are cleared first so that repeated calls do not stack handlers. The two
            // listeners run in the order added: dialogue 2 is shown, then the clue panel is
            // hidden.
            buttons[0].onClick.AddListener(() =>
            {
                FindObjectOfType<Puzzle>().ShowDialogue(2);
            });
            buttons[0].onClick.AddListener(() =>
            {
                CluePanel.SetActive(false);
            });

            buttons[0].GetComponentInChildren<Text>(true).text = "Pista";

            //Cambio la acción del botón
            buttons[1].onClick.RemoveAllListeners();
            buttons[1].onClick.AddListener(() => {
                ClueMaxPanel.SetActive(true);
            });
            buttons[1].GetComponentInChildren<Text>(true).text = "Más información";

            // The scenes ILE, ILE_1 and ILE_2 exit to the main menu. Every other scene exits to
            // the map.
            if (SceneManager.GetActiveScene().name == "ILE" || SceneManager.GetActiveScene().name == "ILE_1" || SceneManager.GetActiveScene().name == "ILE_2")
            {
                buttons[2].onClick.RemoveAllListeners();
                buttons[2].onClick.AddListener(() => {
                    MenuCanvas.Instance.PlayLevel("MainMenu");
                });
                buttons[2].GetComponentInChildren<Text>(true).text = "Salir al menú";
            }
            else
            {
                buttons[2].onClick.RemoveAllListeners();
                buttons[2].onClick.AddListener(() =>
                {
                    MenuCanvas.Instance.PlayLevel("Map");
                });
                buttons[2].GetComponentInChildren<Text>(true).text = "Salir al mapa";
            }

            // "Volver" hides the clue panel first and then reopens the puzzle.
            buttons[3].onClick.RemoveAllListeners();
            buttons[3].onClick.AddListener(() =>
            {
                CluePanel.SetActive(false);
            });
            buttons[3].onClick.AddListener(() =>
            {
                FindObjectOfType<Puzzle>().ShowPuzzle(true);
            });

            buttons[3].GetComponentInChildren<Text>(true).text = "Volver";

            //Muestro el panel
            CluePanel.SetActive(true);
        }
    }
}
