using UnityEngine;

namespace CyveRo
{
    /// <summary>
    /// Clase para lanzar el diálogo de el NPC en el que esté
    /// </summary>
	public class DialogueEvent : MonoBehaviour
	{
        //Variable para saber si inicia el diálogo cuando se inicie el evento
        public bool OnStart = true;

        /// <summary>
        /// Método Start que lanza el diálogo en caso de ser necesario
        /// </summary>
        void Start()
        {
            // The GameObject's name is the dialogue key, so it must match a key in
            // TextsManager.Instance.Dialogues. The object is passed along so that it can receive a
            // submit event when the dialogue ends.
            if (OnStart)
            {
                //Encontrar el panel del diálogo y mostrar el diálogo correspondiente al nombre del evento
                FindObjectOfType<DialogueCanvas>().ShowDialogue(this.name, this.gameObject);
            }
        }

        /// <summary>
        /// Método para lanzar el diálogo
        /// </summary>
        public void ShowDialogue()
        {
            FindObjectOfType<DialogueCanvas>().ShowDialogue(this.name, this.gameObject);
        }
	}
}
