/*
 * Each frame, while the puzzle is active, a mouse click or a single touch is turned into a 2D
 * raycast at the pointer, and the name of the object hit decides what happens. That can show or
 * hide one of two enlarged documents, or switch the scene between its before-wind and after-wind
 * objects. Touch input uses canTouch so that a finger held down acts only once. Update needs
 * myPuzzle, which is found in Start.
 */
using UnityEngine;

namespace CyveRo
{
    /// <summary>
    /// Clase que referencia la posibilidad de hacer click del jugador en la pantalla
    /// </summary>
	public class CossioEvent : MonoBehaviour
	{
        /// <summary>
        /// These are the enlarged views that ZoomDocument toggles: index 0 shows or hides
        /// Papeles_Ampliado, and index 1 shows or hides Nota_Ampliada.
        /// </summary>
        public GameObject Papeles_Ampliado;
        public GameObject Nota_Ampliada;
        /// <summary>
        /// OpenWindow(true) hides every PreVientoObjects entry and shows WindSound and every
        /// PostVientoObjects entry; OpenWindow(false) does the reverse.
        /// </summary>
        public GameObject[] PreVientoObjects;
        public GameObject[] PostVientoObjects;
        public GameObject WindSound;

        /// <summary>
        /// Referencia clase del puzzle
        /// </summary>
        Puzzle myPuzzle;

        /// <summary>
        /// Set false by a handled touch and reset only when no touches remain, so a held finger is
        /// not handled again on later frames.
        /// </summary>
        bool canTouch = true;

        void Start()
        {
            myPuzzle = FindObjectOfType<Puzzle>();
        }

        void Update()
        {
            // No input is handled while the puzzle is not activated.
            if (!myPuzzle.IsPuzzleActivated) { return; }

            switch (Input.touchCount)
            {
                // With zero touches the mouse is checked; two or more touches match no case and
                // are ignored.
                case 0:
                    //Deja de ser taclado
                    if (!canTouch) { canTouch = true; }

                    //Click con el raton en el ordenador
                    if (Input.GetMouseButtonDown(0))
                    {
                        // A zero direction makes the raycast return only the collider under the
                        // pointer.
                        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                        if (hit)
                        {
                            //Zoom de los papeles
                            if (hit.transform.name == "papeles-mesa-ampliado" || hit.transform.name == "nota-ventana-ampliada")
                            {
                                // Clicking an enlarged view closes it; "papeles-mesa-ampliado"
                                // maps to 0 and "nota-ventana-ampliada" to 1.
                                ZoomDocument(hit.transform.name == "papeles-mesa-ampliado" ? 0 : 1, false);
                            }
                            else if (hit.transform.name == "papeles-mesa" || hit.transform.name == "nota-ventana")
                            {
                                ZoomDocument(hit.transform.name == "papeles-mesa" ? 0 : 1, true);
                            }
                            else if (hit.transform.name == "ventana")
                            {
                                // Clicking the closed window opens it; clicking the floor papers,
                                // the open window or the floor clock closes it again.
                                OpenWindow(true);
                            }
                            else if (hit.transform.name == "papeles-suelo" || hit.transform.name == "ventana-abierta" || hit.transform.name == "reloj-suelo")
                            {
                                OpenWindow(false);
                            }
                        }
                    }
                    break;
                case 1:
                    //Click táctil en móvil/tablet
                    RaycastHit2D hit2 = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[0].position), Vector2.zero);

                    // A touch that hits nothing leaves canTouch true, so the next frame of the
                    // same touch can still act.
                    if (hit2 && canTouch)
                    {
                        canTouch = false;

                        //Zoom de los papeles
                        if (hit2.transform.name == "papeles-mesa-ampliado" || hit2.transform.name == "nota-ventana-ampliada")
                        {
                            ZoomDocument(hit2.transform.name == "papeles-mesa-ampliado" ? 0 : 1, false);
                        }
                        else if (hit2.transform.name == "papeles-mesa" || hit2.transform.name == "nota-ventana")
                        {
                            ZoomDocument(hit2.transform.name == "papeles-mesa" ? 0 : 1, true);
                        }
                        else if (hit2.transform.name == "ventana")
                        {
                            OpenWindow(true);
                        }
                        else if (hit2.transform.name == "papeles-suelo" || hit2.transform.name == "ventana-abierta" || hit2.transform.name == "reloj-suelo")
                        {
                            OpenWindow(false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Abrir o cerrar el panel del documento ampliado
        /// </summary>
        /// <param name="index">0: papel de cossío, 1: nota de don Pedro</param>
        void ZoomDocument(int index, bool active)
        {
            // Any index other than 0 toggles the note.
            if(index == 0)
            {
                Papeles_Ampliado.SetActive(active);
            }
            else
            {
                Nota_Ampliada.SetActive(active);
            }
        }

        /// <summary>
        /// Abrir la ventana de la primera escena
        /// </summary>
        void OpenWindow(bool active)
        {
            WindSound.SetActive(active);

            foreach(GameObject obj in PreVientoObjects)
            {
                obj.SetActive(!active);
            }

            foreach (GameObject obj in PostVientoObjects)
            {
                obj.SetActive(active);
            }
        }
    }
}
