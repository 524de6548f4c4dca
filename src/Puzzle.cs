/*
 * Base class shared by the puzzles. Start finds the panel and the show button among the direct
 * children by name, wires the check and close buttons, fills in the description text, and looks up
 * six dialogues named after NamePuzzle. Update sends taps on objects tagged TouchObject to
 * SelectObject, but only while the puzzle is shown. Subclasses override CheckAnswer, SelectObject
 * and ResetPuzzle. Their CheckAnswer calls the base first, which hides the panel, and then calls
 * ShowDialogue, which picks the dialogue and resets the puzzle. Subclasses that override Start
 * must call base.Start, because every field used here is set there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CyveRo
{
    public abstract class Puzzle : MonoBehaviour {

        public GameObject ButtonShowPuzzle { get; set; }
        public bool IsPuzzleActivated { get; set; }
        public bool IsClueActivated { get; set;}
        public bool CanPickClue { get; set; }
        public string NamePuzzle;

        protected GameObject PuzzlePanel;
        /// <summary>
        /// Each one is found by the name "Dialogue_" + NamePuzzle + suffix. For example, NamePuzzle
        /// "X" with the suffix "_Clue" gives "Dialogue_X_Clue".
        /// </summary>
        private DialogueEvent DialogueCorrect, DialogueIncorrect_Clue, DialogueIncorrect_NotClue, DialogueExit_Clue, DialogueExit_NotClue, DialogueClue;
        /// <summary>
        /// Lets only one selection through per touch. It is set back to true only once no finger is
        /// down.
        /// </summary>
        private bool canTouch;

        /*
         * Inicializa variables y llamadas
         */
        public virtual void Start () {

            CanPickClue = false;
            canTouch = true;

            //Busca los objetos necesarios para ver y esconder el puzzle
            for (int i = 0; i < transform.childCount; i++)
            {
                // Only direct children are searched, and the names must match exactly.
                if (transform.GetChild(i).name == "PuzzlePanel")
                    PuzzlePanel = transform.GetChild(i).gameObject;
                else if (transform.GetChild(i).name == "ButtonShowPuzzle")
                    ButtonShowPuzzle = transform.GetChild(i).gameObject;
            }

            // Passing true also returns buttons on inactive objects, so buttons inside the hidden
            // panel get wired.
            Button[] buttons = PuzzlePanel.GetComponentsInChildren<Button>(true);
            //asocia los metodos a los botones del puzzle
            for (int b = 0; b < buttons.Length; b++)
            {
                if (buttons[b].name == "ButtonCheck")
                    buttons[b].onClick.AddListener(delegate { CheckAnswer(); });
                else if (buttons[b].name == "ButtonClosePuzzle")
                    buttons[b].onClick.AddListener(delegate { ShowPuzzle(false); });
            }

            //Busca la descripcion y colocala en el panel de puzzle
            PuzzlePanel.GetComponentInChildren<Text>(true).text = TextsManager.Instance.Puzzles[NamePuzzle].Description.Replace("btn_check", "<quad class=\"btn_check\"/>").Replace("btn_in", "<quad class=\"btn_in\"/>").Replace("btn_out", "<quad class=\"btn_out\"/>");

            //Busca los dialogos a mostrar
            DialogueCorrect = GameObject.Find("Dialogue_" + NamePuzzle + "_Correct").GetComponent<DialogueEvent>();
            // GameObject.Find returns only active objects, so each dialogue object must be active
            // when Start runs.
            DialogueIncorrect_Clue = GameObject.Find("Dialogue_" + NamePuzzle + "_Incorrect_Clue").GetComponent<DialogueEvent>();
            DialogueIncorrect_NotClue = GameObject.Find("Dialogue_" + NamePuzzle + "_Incorrect_NotClue").GetComponent<DialogueEvent>();
            DialogueClue = GameObject.Find("Dialogue_" + NamePuzzle + "_Clue").GetComponent<DialogueEvent>();
            DialogueExit_Clue = GameObject.Find("Dialogue_" + NamePuzzle + "_Exit_Clue").GetComponent<DialogueEvent>();
            DialogueExit_NotClue = GameObject.Find("Dialogue_" + NamePuzzle + "_Exit_NotClue").GetComponent<DialogueEvent>();

            //Desactiva el boton que muestra el puzzle hasta que se instancio el puzzle
            ButtonShowPuzzle.SetActive(false);
        }

        /*
         * Recibe las entradas de usuarios para mostrar el puzzle. Tanto con el mouse como con el touch
         */
        void Update () {
            // The mouse is read only while no finger touches the screen.
            if (Input.touchCount == 0)
            {
                if (!canTouch) canTouch = true;
                if (Input.GetMouseButtonDown(0))
                {
                    // A zero direction makes the raycast a test of the single point under the
                    // cursor.
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                    if (hit && hit.transform.CompareTag("TouchObject") && IsPuzzleActivated)
                        SelectObject(hit.collider);

                }
            }
            else if (Input.touchCount == 1)
            {
                // Unlike a mouse click, this runs every frame while the finger is held. The
                // canTouch check below limits it to one selection per touch, and with two or more
                // fingers nothing is selected.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[0].position), Vector2.zero);
                if (hit && hit.transform.CompareTag("TouchObject") && canTouch && IsPuzzleActivated)
                {
                    canTouch = false;
                    SelectObject(hit.collider);
                }
            }
        }

        /*
         * Si el puzzle tiene que ser visible o no
         */
        public void ShowPuzzle(bool active)
        {
            PuzzlePanel.SetActive(active);
            ButtonShowPuzzle.SetActive(!active);
            IsPuzzleActivated = active;

            // Closing the puzzle also blocks clue picking and asks the ClueCanvas in the scene to
            // show its panel.
            if(!active)
            {
                CanPickClue = false;
                FindObjectOfType<ClueCanvas>().ShowCluePanel();
            }
        }

        /*
         * Muestra el dialodo correspondiente
         */
        public void ShowDialogue(int index)
        {
            CanPickClue = false;
            ButtonShowPuzzle.SetActive(false);
            // Index 0 means correct, 1 incorrect, 2 clue, and any other value exit. Every case
            // except the correct one also calls ResetPuzzle.
            switch (index)
            {
                // dialogo correcta
                case 0:
                    StartCoroutine(ShowDialogueCorrect());
                    break;
                // dialogo incorrecto
                case 1:
                    // Once a clue has been seen, the NotClue variant is shown, and before that the
                    // Clue variant.
                    if(IsClueActivated)
                        DialogueIncorrect_NotClue.ShowDialogue();
                    else
                        DialogueIncorrect_Clue.ShowDialogue();
                    ResetPuzzle();
                    break;
                // dialogo de pista
                case 2:
                    DialogueClue.ShowDialogue();
                    IsClueActivated = true;
                    ResetPuzzle();
                    break;
                // dialogo al finalizar el puzzle
                default:
                    if(IsClueActivated)
                        DialogueExit_NotClue.ShowDialogue();
                    else
                        DialogueExit_Clue.ShowDialogue();
                    ResetPuzzle();
                    break;
            }
        }

        /*
         * Muestra dialogo respuesta correcta
         */
        IEnumerator ShowDialogueCorrect()
        {
            // Waits one second before showing the correct dialogue.
            yield return new WaitForSeconds(1f);
            DialogueCorrect.ShowDialogue();
        }

        /*
         * Si da click en el boton compobrar la respuesta
         */
        public virtual void CheckAnswer()
        {
            // Runs before the subclass checks the answer, so the panel is already closed when the
            // dialogue appears.
            HidePuzzle();
        }

        /*
         * Cuand se selecciona un objeto 
         */
        public virtual void SelectObject(Collider2D go)
        {

        }

        /*
        * Reinicia el puzzle a estado inicial
        */
        public virtual void ResetPuzzle()
        {

        }

        public void SetLevel(int index)
        {
            // Stores the level under the PlayerPrefs key "Level".
            PlayerPrefs.SetInt("Level", index);
        }

        /*
         * Para ocultar el puzzle
         */
        void HidePuzzle()
        {
            // Unlike ShowPuzzle(false), this does not change CanPickClue or call the ClueCanvas.
            PuzzlePanel.SetActive(false);
            ButtonShowPuzzle.SetActive(true);
            IsPuzzleActivated = false;
        }
    }
}
